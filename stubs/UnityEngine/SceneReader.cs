// Stand-in for Unity's scene and prefab files: one small text format read for both, not Unity's own.
//   # comment                    include FILE              (that file's lines, read in place)
//   NAME tag=T layer=N active=false pos=x,y,z rot=x,y,z scale=x,y,z template
//   <tab>+Type field=value ...   a component of the object one tab to the left
//   <tab>CHILD ...               a child object
// Values: numbers, true/false, enum names (A|B for flags), "quoted strings" (\n for a new line), x,y,z
// vectors and colours, @NAME for an object or its component of the field's type (@NAME:Type for another),
// NAME:LENGTH for a blank audio or animation clip, a bare name for a material, [a,b,c] for arrays.
// A `template` object is kept out of the scene, as a prefab the scene references but does not place.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	static class SceneReader
	{
		class Node
		{
			public int depth;
			public List<string> tokens;
			public List<List<string>> components = new List<List<string>>();
			public List<Node> children = new List<Node>();
		}

		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public static List<GameObject> Read(string file) { return Build(file, false); }

		public static GameObject ReadPrefab(string file)
		{
			bool was = Engine.buildingTemplate;
			Engine.buildingTemplate = true;
			try
			{
				return Build(file, true)[0];
			}
			finally
			{
				Engine.buildingTemplate = was;
			}
		}

		static List<GameObject> Build(string file, bool prefab)
		{
			var roots = new List<Node>();
			var stack = new List<Node>();
			foreach (string raw in Lines(file))
			{
				string line = raw.TrimEnd();
				int depth = line.Length - line.TrimStart('\t').Length;
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				List<string> tokens = Tokens(line);
				if (tokens[0].StartsWith("+"))
				{
					stack[depth - 1].components.Add(tokens);
					continue;
				}
				Node node = new Node { depth = depth, tokens = tokens };
				if (depth == 0) roots.Add(node); else stack[depth - 1].children.Add(node);
				if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
				stack.Add(node);
			}
			var names = new Dictionary<string, GameObject>();
			var fields = new List<KeyValuePair<Component, string>>();
			var placed = new List<GameObject>();
			foreach (Node n in roots)
			{
				bool template = n.tokens.Contains("template");
				bool was = Engine.buildingTemplate;
				Engine.buildingTemplate = was || template;
				GameObject go = Make(n, null, names, fields);
				Engine.buildingTemplate = was;
				if (!template || prefab) placed.Add(go);
			}
			foreach (var f in fields) Assign(f.Key, f.Value, names);
			return placed;
		}

		static IEnumerable<string> Lines(string file)
		{
			foreach (string line in File.ReadAllLines(file))
			{
				if (line.StartsWith("include ")) foreach (string inner in Lines(Path.Combine(Path.GetDirectoryName(file), line.Substring(8).Trim()))) yield return inner;
				else yield return line;
			}
		}

		static List<string> Tokens(string line)
		{
			var tokens = new List<string>();
			var sb = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted && c == '\\' && i + 1 < line.Length) { char e = line[++i]; sb.Append(e == 'n' ? '\n' : e); }
				else if (c == '"') { quoted = !quoted; sb.Append(c); }
				else if (c == ' ' && !quoted) { if (sb.Length > 0) tokens.Add(sb.ToString()); sb.Clear(); }
				else sb.Append(c);
			}
			if (sb.Length > 0) tokens.Add(sb.ToString());
			return tokens;
		}

		static GameObject Make(Node n, Transform parent, Dictionary<string, GameObject> names, List<KeyValuePair<Component, string>> fields)
		{
			GameObject go = new GameObject(n.tokens[0]);
			// Only the first object of a given name can be reached with @NAME, and later ones with
			// that name cannot; Unity references each object itself.
			if (!names.ContainsKey(go.name)) names[go.name] = go;
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			foreach (string t in n.tokens.Skip(1))
			{
				string[] kv = t.Split(new[] { '=' }, 2);
				if (kv[0] == "template") continue;
				string v = kv[1];
				switch (kv[0])
				{
					case "tag": go.tag = v; break;
					case "layer": go.layer = int.Parse(v, Inv); break;
					case "active": go.active = bool.Parse(v); break;
					case "pos": go.transform.localPosition = (Vector3)Value(v, typeof(Vector3), names); break;
					case "rot": go.transform.localEulerAngles = (Vector3)Value(v, typeof(Vector3), names); break;
					case "scale": go.transform.localScale = (Vector3)Value(v, typeof(Vector3), names); break;
					default: throw new FormatException("Unknown object key " + t + " on " + go.name);
				}
			}
			foreach (List<string> c in n.components)
			{
				Component component = go.AddComponent(TypeNamed(c[0].Substring(1)));
				foreach (string f in c.Skip(1)) fields.Add(new KeyValuePair<Component, string>(component, f));
			}
			foreach (Node child in n.children) Make(child, go.transform, names, fields);
			return go;
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		static Type TypeNamed(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			if (types.Count == 0)
			{
				// The player loads the game's scripts with the engine: every assembly beside this one.
				foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")) Assembly.LoadFrom(dll);
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "Stubs") || a == typeof(Engine).Assembly))
			{
				// A short name shared by two component types maps to whichever type is scanned
				// last; Unity scenes identify a script by its asset, not by its name.
				foreach (Type x in a.GetTypes()) if (typeof(Component).IsAssignableFrom(x)) types[x.Name] = types[x.FullName] = x;
			}
			if (!types.TryGetValue(name, out t)) throw new FormatException("Unknown component type " + name);
			return t;
		}

		static void Assign(Component c, string assignment, Dictionary<string, GameObject> names)
		{
			string[] kv = assignment.Split(new[] { '=' }, 2);
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				// Any field is written, including private and [NonSerialized] ones, and so is any
				// writable property; Unity only fills public or [SerializeField] fields and never
				// properties.
				FieldInfo f = t.GetField(kv[0], Engine.AnyInstance | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(c, Value(kv[1], f.FieldType, names)); return; }
				PropertyInfo p = t.GetProperty(kv[0], Engine.AnyInstance | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) { p.SetValue(c, Value(kv[1], p.PropertyType, names), null); return; }
			}
			throw new FormatException("No field " + kv[0] + " on " + c.GetType().Name + " of " + c.name);
		}

		static object Value(string v, Type type, Dictionary<string, GameObject> names)
		{
			if (type.IsArray)
			{
				string inner = v.Trim('[', ']');
				string[] items = inner.Length == 0 ? new string[0] : inner.Split(',');
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(Value(items[i], type.GetElementType(), names), i);
				return array;
			}
			if (v.StartsWith("\"")) return v.Substring(1, v.Length - 2);
			if (type == typeof(string)) return v;
			if (type.IsEnum) return Enum.Parse(type, v.Replace('|', ','));
			if (type == typeof(bool) || type == typeof(int) || type == typeof(long) || type == typeof(float)) return Convert.ChangeType(v, type, Inv);
			if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
			{
				float[] n = v.Split(',').Select(s => float.Parse(s, Inv)).ToArray();
				if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
				return new Vector3(n[0], n[1], n[2]);
			}
			if (type == typeof(AudioClip) || type == typeof(AnimationClip))
			{
				string[] parts = v.Split(':');
				float length = float.Parse(parts[1], Inv);
				return type == typeof(AudioClip) ? (object)new AudioClip(parts[0], length) : new AnimationClip(parts[0], length);
			}
			// Each mention builds a new Material, and clips are built the same way above, so two
			// fields naming the same material get different objects; in Unity they would share one
			// asset.
			if (type == typeof(Material)) return new Material(v);
			if (!v.StartsWith("@")) throw new FormatException("Cannot read " + v + " as " + type.Name);
			string[] reference = v.Substring(1).Split(':');
			GameObject go;
			if (!names.TryGetValue(reference[0], out go)) throw new FormatException("No object named " + reference[0]);
			if (type == typeof(GameObject)) return go;
			Component found = go.GetComponent(reference.Length > 1 ? TypeNamed(reference[1]) : type);
			if (found == null) throw new FormatException(reference[0] + " has no " + type.Name);
			return found;
		}
	}
}
