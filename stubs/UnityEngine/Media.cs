// Stand-in for Unity's audio, animation, lights, cameras, materials and render settings: objects that keep
// their state and play nothing. Clips are blank placeholders with a name and a length.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		internal AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute, loop, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] double startedAt = -1;

		/// <summary>
		/// Playing is judged only by the time since Play against the clip length, or forever while
		/// looping; Unity tracks the real audio playback instead.
		/// </summary>
		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.now - startedAt < clip.length); } }
		public void Play() { startedAt = Time.now; }
		public void Stop() { startedAt = -1; }
	}

	public class AudioListener : Behaviour { }

	public class AnimationClip : Object
	{
		public float length { get; private set; }
		internal AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public string name { get; internal set; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		[NonSerialized] AnimationClip playing;
		[NonSerialized] double startedAt;

		/// <summary>The clip now playing, or null.</summary>
		public string playingClip { get { return isPlaying ? playing.name : null; } }
		public bool isPlaying { get { return playing != null && (wrapMode == WrapMode.Loop || Time.now - startedAt < playing.length); } }

		public AnimationClip GetClip(string clipName) { return clips.FirstOrDefault(c => c.name == clipName); }

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string clipName)
		{
			AnimationClip c = GetClip(clipName) ?? (clip != null && clip.name == clipName ? clip : null);
			if (c == null) return false;
			playing = c;
			startedAt = Time.now;
			return true;
		}

		public void Stop() { playing = null; }

		public IEnumerator GetEnumerator()
		{
			return clips.Select(c => new AnimationState { name = c.name }).GetEnumerator();
		}

		void OnEnable()
		{
			if (playAutomatically && playing == null) Play();
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Material : Object
	{
		internal Material(string name) { this.name = name; }
	}

	public class Renderer : Component { }

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// Only checks that a Camera component is present, not that it is enabled; Unity's
				// Camera.main returns the first enabled Camera tagged MainCamera.
				GameObject go = Engine.Live().FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}
}
