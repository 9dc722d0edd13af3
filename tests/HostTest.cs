/*
 * Base class for the host tests. Each test object points PlayerPrefs at its own temporary file,
 * stops any running host and routes the host's printed output into a StringWriter. It then clears
 * the play-services and in-app objects' static state by reflection and begins the host on the
 * chosen platform. Tests drive the game with Run, which executes text commands and returns only
 * the text they added, and Dispose stops the host and deletes the file.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host on its own scenes with fresh saved data, and runs typed commands.</summary>
public abstract class HostTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected HostTest(RuntimePlatform platform = RuntimePlatform.Android)
	{
		// The path is set before Shutdown and Begin so the host reads and writes this test's file,
		// and setting it drops any values cached from the previous test.
		PlayerPrefs.FilePath = prefsFile;
		Engine.Shutdown();
		Engine.Out = output;
		Engine.Platform = platform;
		// Every non-public static bool of PlayGameServices is set to false and every static list
		// or dictionary emptied, so sign-in state and stored data do not carry over from one test
		// to the next.
		foreach (FieldInfo f in typeof(PlayGameServices).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
		{
			if (f.FieldType == typeof(bool)) f.SetValue(null, false);
			else if (f.GetValue(null) is IDictionary || f.GetValue(null) is IList) f.FieldType.GetMethod("Clear").Invoke(f.GetValue(null), null);
		}
		// Clearing the shared in-app instance lets the new host create it afresh.
		typeof(KTInApp).GetField("sharedInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		GameHost.Begin();
	}

	protected Controller Controller { get { return Controller.SharedController(); } }

	/// <summary>Runs the commands and returns what the host printed meanwhile.</summary>
	protected string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string c in commands) GameHost.Execute(c);
		return output.ToString().Substring(start);
	}

	protected string Screen() { return Run("show"); }

	protected string Output { get { return output.ToString(); } }

	/// <summary>Quits and starts the host again on the same saved data.</summary>
	protected void Restart()
	{
		Engine.Shutdown();
		// Setting the path again after Shutdown makes PlayerPrefs reread the file, so the
		// restarted host sees what was written there rather than cached values.
		PlayerPrefs.FilePath = prefsFile;
		GameHost.Begin();
	}

	protected void StartRound()
	{
		Run("tap PlayButton", "tap MapsButton", "tap Scene1Button", "wait 8");
	}

	protected void StartMission(int mission, int map = 1)
	{
		Run("tap PlayButton", "tap MissionsButton", "tap Scene" + map + "Button");
		// Missions above 1 are unlocked once the map is chosen, because unlocks are read for the
		// current map, and only then is the mission button tapped.
		if (mission > 1) Controller.UnlockMission(mission);
		Run("tap MissionButton" + mission, "tap MissionStartWindow");
	}

	protected static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
	protected static GoatController Goat { get { return GoatController.SharedController(); } }

	protected void TouchTimes(string name, int times)
	{
		// Each touch is followed by a second of waiting, so repeated hits on one object are spread
		// out in time.
		for (int i = 0; i < times; i++) Run("touch " + name, "wait 1");
	}

	public void Dispose()
	{
		Engine.Shutdown();
		File.Delete(prefsFile);
	}
}
