// Stand-in for the Unity player loop, not part of Unity's API: the host and the tests use it to load the
// first scene, run frames (Update at 30 per second, FixedUpdate every 0.02 s), press keys and report contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30;
		internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>Where scenes (NAME.scene) and prefabs (Resources/NAME.prefab) are read from.</summary>
		internal static readonly string ScenesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scenes");
		internal static readonly string ResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		/// <summary>Where Debug.Log and print write.</summary>
		public static TextWriter Out = Console.Out;

		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static float fixedRemainder;
		internal static bool buildingTemplate, loading;
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static RuntimePlatform Platform { get { return Application.platform; } set { Application.platform = value; } }

		internal static IEnumerable<GameObject> Live() { return live.Where(g => !g.destroyed).ToArray(); }
		/// <summary>Every object of the running scenes, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return Live(); } }

		internal static void Register(GameObject go) { if (!go.template) live.Add(go); }

		/// <summary>Loads a scene at once, as the player does with its first scene.</summary>
		public static void Start(string sceneName) { LoadNow(sceneName); }

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			foreach (Behaviour b in Behaviours()) StartIfNeeded(b);
			if (Time.timeScale > 0)
			{
				fixedRemainder += FrameTime * Time.timeScale;
				while (fixedRemainder >= Time.fixedDeltaTime - 1e-6f)
				{
					fixedRemainder -= Time.fixedDeltaTime;
					Time.inFixedStep = true;
					foreach (Behaviour b in Behaviours()) if (b.started) Call(b, "FixedUpdate", null);
					foreach (GameObject go in Live()) if (go.activeInHierarchy && go.rigidbody != null) go.rigidbody.Move(Time.fixedDeltaTime);
					Time.inFixedStep = false;
				}
			}
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
			Time.now += Time.deltaTime;
			foreach (Behaviour b in Behaviours()) if (b.started) Call(b, "Update", null);
			foreach (MonoBehaviour m in Behaviours().OfType<MonoBehaviour>()) RunTimers(m);
			foreach (Behaviour b in Behaviours()) if (b.started) Call(b, "LateUpdate", null);
			down.Clear();
			EndOfFrame();
		}

		/// <summary>A key press: Input.GetKeyDown is true for it in the next frame.</summary>
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		/// <summary>Reports that two objects touch (enter) or part (exit): triggers when either collider is one, else collisions.</summary>
		public static void Contact(GameObject a, GameObject b, bool enter)
		{
			// No rigidbody is needed here, while Unity sends contact messages only when at least
			// one of the two objects has a rigidbody.
			bool trigger = (a.collider != null && a.collider.isTrigger) || (b.collider != null && b.collider.isTrigger);
			string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
			a.SendMessage(message, trigger ? (object)b.collider : new Collision(b), SendMessageOptions.DontRequireReceiver);
			b.SendMessage(message, trigger ? (object)a.collider : new Collision(a), SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Destroys every object, kept ones too, saves PlayerPrefs and sets the clock back, as quitting does.</summary>
		public static void Shutdown()
		{
			// Unlike quitting in Unity, no OnApplicationQuit message is sent before the objects
			// are destroyed.
			foreach (GameObject go in Live().Where(g => g.transform.parent == null)) DestroyNow(go);
			live.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			Time.now = 0;
			Time.timeScale = 1;
			fixedRemainder = 0;
			PlayerPrefs.Save();
			Application.loadedLevelName = string.Empty;
		}

		static IEnumerable<Behaviour> Behaviours()
		{
			return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<Behaviour>()
				.Where(b => b.enabled && !b.destroyed && b.awoken).ToArray();
		}

		static void StartIfNeeded(Behaviour b)
		{
			if (b.started || b.destroyed) return;
			b.started = true;
			Call(b, "Start", null);
		}

		static void RunTimers(MonoBehaviour m)
		{
			// Disabled scripts skip their timers and coroutines, which pause until the script is
			// enabled again; Unity keeps running a disabled script's coroutines and stops them
			// only when its object is deactivated or the script is destroyed.
			if (!m.enabled || m.destroyed || !m.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour.Invocation inv in m.invocations.ToArray())
			{
				if (inv.at > Time.now + 1e-6) continue;
				if (inv.repeat > 0) inv.at += inv.repeat; else m.invocations.Remove(inv);
				Call(m, inv.method, null);
			}
			foreach (Coroutine c in m.coroutines.ToArray())
			{
				if (!c.done && (c.waitingFor == null || c.waitingFor.done) && c.resumeFrame <= Time.frameCount && c.resumeAt <= Time.now + 1e-6) Step(m, c);
			}
			m.coroutines.RemoveAll(c => c.done);
		}

		internal static void Step(MonoBehaviour owner, Coroutine c)
		{
			try
			{
				if (!c.done && c.routine.MoveNext())
				{
					object y = c.routine.Current;
					c.waitingFor = y as Coroutine;
					c.resumeFrame = Time.frameCount + 1;
					c.resumeAt = y is WaitForSeconds ? Time.now + ((WaitForSeconds)y).seconds : 0;
					return;
				}
			}
			catch (Exception e)
			{
				Report(e, owner);
			}
			c.done = true;
		}

		/// <summary>Calls an instance method of that name (any access) with no argument or the one given.</summary>
		internal static bool Call(Component target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			try
			{
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, target);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
			}
			methods[key] = found;
			return found;
		}

		static void Report(Exception e, Component where)
		{
			// Logs a script's exception as one Debug.Log line with only its first stack frame,
			// then carries on; Unity also carries on but logs the whole exception as an error.
			string at = (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
			Debug.Log(e.GetType().Name + ": " + e.Message + " (in " + where.GetType().Name + " on " + where.gameObject.name + ", " + at + ")");
		}

		// Life cycle ---------------------------------------------------------------------------------

		internal static void Added(Component c)
		{
			if (!loading && !c.gameObject.template && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake", null);
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !b.onEnableCalled)
			{
				b.onEnableCalled = true;
				Call(b, "OnEnable", null);
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.template || loading) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || c.destroyed) continue;
				if (nowActive && !b.awoken) Wake(b);
				else if (nowActive && b.enabled && !b.onEnableCalled)
				{
					b.onEnableCalled = true;
					Call(b, "OnEnable", null);
				}
				else if (!nowActive && b.onEnableCalled)
				{
					b.onEnableCalled = false;
					Call(b, "OnDisable", null);
					if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.active) ActiveChanged(child.gameObject, nowActive);
			}
		}

		static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
		}

		// Destroy ------------------------------------------------------------------------------------

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if ((object)obj != null) destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		static void EndOfFrame()
		{
			foreach (var entry in destroyQueue.ToArray())
			{
				if (entry.Value > Time.now + 1e-6) continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Retire(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) Retire(c);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
			live.Remove(go);
		}

		static void Retire(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.onEnableCalled)
			{
				b.onEnableCalled = false;
				Call(b, "OnDisable", null);
			}
			if (b != null && b.awoken) Call(b, "OnDestroy", null);
			c.destroyed = true;
		}

		// Scenes -------------------------------------------------------------------------------------

		internal static void RequestLoad(string level)
		{
			// A level counts as in the build when Scenes/NAME.scene exists, while Unity goes by
			// the scenes listed in the build settings.
			if (File.Exists(Path.Combine(ScenesPath, level + ".scene"))) pendingLevel = level;
			else Debug.Log("Level '" + level + "' couldn't be loaded because it is not in the build");
		}

		static void LoadNow(string level)
		{
			foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keptOnLoad)) DestroyNow(go);
			destroyQueue.RemoveAll(e => e.Key.destroyed);
			Application.loadedLevelName = level;
			loading = true;
			List<GameObject> roots;
			try
			{
				roots = SceneReader.Read(Path.Combine(ScenesPath, level + ".scene"));
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in roots) WakeTree(go);
		}

		// Instantiate --------------------------------------------------------------------------------

		internal static Object Clone(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			bool wasLoading = loading;
			loading = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
			}
			finally
			{
				loading = wasLoading;
			}
			foreach (var pair in map.Where(p => p.Key is Component)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			if (!loading) WakeTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			foreach (Component c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || (script && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null) return map.ContainsKey(o) ? map[o] : o;
			Array array = value as Array;
			// Anything neither a Unity object nor an array, a List or a serializable class
			// included, is returned as it is, so the clone shares it with the original, while
			// Unity's Instantiate gives the clone its own copy.
			if (array == null) return value;
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
	}
}
