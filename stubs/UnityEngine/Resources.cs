// Stand-in for Unity's Resources: the Resources folder beside the program. A text file (.csv,
// .txt, ...) is a TextAsset; a prefab is a placeholder file <path>.prefab (first line: the root's
// components; each further line: "<child path> <Component> ..."; an empty file: one component named
// like the file); art, sounds and animations that have no file are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset() : this("") { }
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
	}

	/// <summary>Marks a component that lives on an art asset (NGUI's atlas and font): loading one
	/// that has no file gives a blank placeholder object carrying it, named after the path.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PlaceholderAssetAttribute : Attribute { }

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".csv", ".txt", ".json", ".xml", ".bytes" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static GameObject building;

		/// <summary>The Resources folder (Unity's Assets/Resources).</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		static string FilePath(string path, string ext) { return Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar) + ext); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object found;
			if (cache.TryGetValue(key, out found) && found != null) return found;
			found = LoadUncached(path, type);
			if (found != null) cache[key] = found;
			return found;
		}

		static Object LoadUncached(string path, Type type)
		{
			bool wantsPrefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (wantsPrefab && File.Exists(FilePath(path, ".prefab")))
			{
				GameObject prefab = Prefab(path);
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
				return prefab;
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
				foreach (string ext in textExtensions)
					if (File.Exists(FilePath(path, ext)))
						return new TextAsset(File.ReadAllText(FilePath(path, ext))) { name = Path.GetFileName(path) };
			// an art asset that is a component (NGUI's atlas, font) and has no file: a blank one
			if (typeof(Component).IsAssignableFrom(type) && type.IsDefined(typeof(PlaceholderAssetAttribute), true))
				return Engine.AddAssetComponent(Engine.CreateAsset(Path.GetFileName(path)), type);
			if (type == typeof(Object) || type == typeof(TextAsset) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				return null;
			// missing art, sound or animation: a blank placeholder with the asked name
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = Path.GetFileName(path);
			return blank;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
			if (!Directory.Exists(dir)) return list.ToArray();
			foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string rel = Path.GetRelativePath(root, file).Replace(Path.DirectorySeparatorChar, '/');
				string ext = Path.GetExtension(rel);
				string assetPath = rel.Substring(0, rel.Length - ext.Length);
				Object o = null;
				if (ext == ".prefab") o = Load(assetPath, type == typeof(Object) ? typeof(GameObject) : type);
				else if (textExtensions.Contains(ext) && (type == typeof(Object) || type == typeof(TextAsset))) o = Load(assetPath, typeof(TextAsset));
				if (o != null && type.IsInstanceOfType(o)) list.Add(o);
			}
			return list.ToArray();
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest { asset = Load(path, type), isDone = true };
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		// placeholder prefabs
		/// <summary>Finds a component type by name in the loaded assemblies (game code included).</summary>
		public static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
				foreach (Type x in all)
					if ((x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition)
					{ t = x; break; }
				if (t != null) break;
			}
			if (t == null) throw new InvalidOperationException("Prefab component type not found: " + name);
			types[name] = t;
			return t;
		}

		static GameObject Prefab(string path)
		{
			string name = Path.GetFileName(path);
			string[] lines = File.ReadAllText(FilePath(path, ".prefab")).Replace("\r", "").Split('\n')
				.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
			GameObject root = Engine.CreateAsset(name);
			building = root;
			string[] rootComponents = lines.Length == 0 ? new[] { name } : lines[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Component lastRoot = null;
			foreach (string c in rootComponents) lastRoot = AddTo(root, c, lastRoot);
			for (int i = 1; i < lines.Length; i++)
			{
				string[] parts = lines[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
				GameObject child = Child(root, parts[0]);
				Component last = null;
				for (int j = 1; j < parts.Length; j++) last = AddTo(child, parts[j], last);
			}
			FillReferences(root, new List<Type>(), 0);
			FillDefaults(root);
			return root;
		}

		// as the editor keeps them: a serialized list or array of the game's components is never null
		// (an empty one), and a sprite renderer holds a sprite (missing art is a blank placeholder)
		static void FillDefaults(GameObject go)
		{
			foreach (Transform child in go.transform.children) FillDefaults(child.gameObject);
			foreach (Component c in go.components)
			{
				SpriteRenderer sr = c as SpriteRenderer;
				if (sr != null && sr.sprite == null) sr.sprite = new Sprite { name = go.name };
				if (c is Transform) continue;
				foreach (FieldInfo f in Serialization.Fields(c.GetType()))
				{
					if (f.DeclaringType.Assembly == typeof(Engine).Assembly || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				}
			}
		}

		// a component by name; "field=value" sets a serialized value of the component named before it
		// (numbers, words, enum names, #RRGGBB colours, paths of children listed above; ";" separates
		// the items of an array or list)
		static Component AddTo(GameObject go, string component, Component last)
		{
			if (component.StartsWith("!")) { go.activeSelfValue = false; return last; }
			int eq = component.IndexOf('=');
			if (eq > 0)
			{
				FieldInfo f = Serialization.Fields(last.GetType()).First(x => x.Name == component.Substring(0, eq));
				f.SetValue(last, Value(f.FieldType, component.Substring(eq + 1)));
				return last;
			}
			Type t = FindType(component);
			return go.GetComponent(t) ?? Engine.AddAssetComponent(go, t);
		}

		static object Value(Type type, string text)
		{
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				string[] items = text.Split(';');
				System.Collections.IList list = type.IsArray ? Array.CreateInstance(element, items.Length) : (System.Collections.IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Length; i++)
					if (type.IsArray) list[i] = Value(element, items[i]); else list.Add(Value(element, items[i]));
				return list;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				// a child of the prefab listed above, by its path
				Transform part = building.transform.Find(text);
				return type == typeof(GameObject) ? part.gameObject : part.GetComponent(type);
			}
			if (type.IsEnum) return Enum.Parse(type, text);
			if (type == typeof(Color))
			{
				Func<int, float> channel = i => i + 2 <= text.Length ? Convert.ToInt32(text.Substring(i, 2), 16) / 255f : 1f;
				return new Color(channel(1), channel(3), channel(5), channel(7));
			}
			return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		static GameObject Child(GameObject root, string path)
		{
			Transform t = root.transform;
			if (path == ".") return root;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.Find(part);
				if (next == null)
				{
					GameObject c = Engine.CreateAsset(part);
					Engine.SetAssetParent(c, t.gameObject);
					next = c.transform;
				}
				t = next;
			}
			return t.gameObject;
		}

		// a serialized reference of the game's own components left null gets the child named after
		// the field, else the component of that type on the same object, else a new child carrying
		// an engine or NGUI type, as the editor's references would
		static void FillReferences(GameObject go, List<Type> path, int depth)
		{
			foreach (Transform child in go.transform.children.ToArray()) FillReferences(child.gameObject, path, depth);
			if (depth > 4) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is Transform) continue;
				foreach (FieldInfo f in Serialization.Fields(c.GetType()))
				{
					if (f.DeclaringType.Assembly == typeof(Engine).Assembly) continue;
					Type ft = f.FieldType;
					if (!(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) || ft.IsAbstract) continue;
					if (f.GetValue(c) as Object != null) continue;
					if (path.Contains(ft) || ft == c.GetType()) continue;
					Transform existing = go.transform.Find(f.Name);
					GameObject holder = existing != null ? existing.gameObject : null;
					Component same = ft == typeof(GameObject) || ft == typeof(Transform) ? null : go.GetComponent(ft);
					if (holder == null && same != null && same != c)
					{
						f.SetValue(c, same);
						continue;
					}
					// a part of the game's own type is made only where the prefab names it: a field of
					// such a type that the prefab leaves out is set at run time (an item, a model)
					if (holder == null && ft.Assembly != typeof(Engine).Assembly) continue;
					bool created = holder == null;
					if (created)
					{
						holder = Engine.CreateAsset(f.Name);
						Engine.SetAssetParent(holder, go);
					}
					Object value = holder;
					if (ft != typeof(GameObject))
					{
						Component comp = holder.GetComponent(ft);
						if (comp == null) comp = Engine.AddAssetComponent(holder, ft);
						value = comp;
					}
					f.SetValue(c, value);
					if (created)
					{
						path.Add(c.GetType());
						FillReferences(holder, path, depth + 1);
						path.RemoveAt(path.Count - 1);
					}
				}
			}
		}
	}
}
