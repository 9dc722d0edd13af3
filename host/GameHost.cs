// The host: does Unity's part and no more. It loads MainMenuScene, runs frames and reads one command a
// line, delivering what Unity, NGUI and EasyTouch would: taps, keys, the joystick, buttons and contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GameHost
{
	/// <summary>EasyTouch's joystick speed: degrees a second of turn and units of speed at full stick.</summary>
	static readonly Vector2 stickSpeed = new Vector2(90, 10);
	static MovingJoystick stick;

	public static void Main(string[] args)
	{
		int option = Array.IndexOf(args, "--platform");
		Engine.Platform = option >= 0 && option + 1 < args.Length ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[option + 1]) : RuntimePlatform.Android;
		Begin();
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line)) { }
		Engine.Shutdown();
	}

	/// <summary>Loads the first scene and runs its first frames.</summary>
	public static void Begin()
	{
		stick = null;
		Engine.Start("MainMenuScene");
		Frames(2);
	}

	/// <summary>Carries out one command; false when it ends the program.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		Engine.Out.WriteLine("> " + line.Trim());
		try
		{
			switch (words[0])
			{
				case "quit": return false;
				case "show": Show(); return true;
				case "wait": Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FrameTime)); return true;
				case "tap": Named(words[1]).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); break;
				case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
				case "button": Named("GameController").SendMessage("On_ButtonDown", words[1], SendMessageOptions.DontRequireReceiver); break;
				case "stick": Stick(words); break;
				case "touch":
				case "leave": Contact(words); break;
				default: Engine.Out.WriteLine("Unknown command " + words[0] + ": tap, key, stick, button, touch, leave, wait, show, quit"); return true;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException || e is InvalidOperationException)
		{
			Engine.Out.WriteLine(e.Message);
			return true;
		}
		Frames(2);
		return true;
	}

	static GameObject Named(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new InvalidOperationException("No active object named " + name);
		return go;
	}

	static void Stick(string[] words)
	{
		GameObject receiver = Named("GameController");
		if (words[1] == "end")
		{
			if (stick == null) return;
			receiver.SendMessage("On_JoystickMoveEnd", stick, SendMessageOptions.DontRequireReceiver);
			receiver.SendMessage("On_JoystickTouchUp", stick, SendMessageOptions.DontRequireReceiver);
			stick = null;
			return;
		}
		bool starting = stick == null;
		Vector2 axis = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
		stick = new MovingJoystick { joystickAxis = axis, joystickValue = new Vector2(axis.x * stickSpeed.x, axis.y * stickSpeed.y) };
		if (starting) receiver.SendMessage("On_JoystickMoveStart", stick, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>touch/leave NAME [OTHER]: the player (or OTHER) stands where NAME is, or steps off it.</summary>
	static void Contact(string[] words)
	{
		GameObject target = Named(words[1]);
		GameObject mover = words.Length > 2 ? Named(words[2]) : GameObject.FindWithTag("Player");
		if (mover == null) throw new InvalidOperationException("No player here");
		Bounds b = target.collider != null ? target.collider.bounds : new Bounds(target.transform.position, Vector3.zero);
		float x = words[0] == "touch" ? b.center.x : b.max.x + 1;
		mover.transform.position = new Vector3(x, b.max.y, b.center.z);
		Engine.Contact(mover, target, words[0] == "touch");
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject receiver = GameObject.Find("GameController");
			if (stick != null && receiver != null) receiver.SendMessage("On_JoystickMove", stick, SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
		}
	}

	/// <summary>The screen: the scene's name and every active label and sprite.</summary>
	static void Show()
	{
		Engine.Out.WriteLine("Scene: " + Application.loadedLevelName);
		foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null) Engine.Out.WriteLine("  " + go.name + ": " + Regex.Replace(label.text, @"\s*\n\s*", " "));
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) Engine.Out.WriteLine("  " + go.name + " [" + sprite.spriteName + "]");
		}
	}
}
