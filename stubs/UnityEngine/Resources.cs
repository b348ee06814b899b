// Stand-in for Unity's Resources: prefabs and ScriptableObjects are JSON files under the game's
// Resources folder, read by one generic loader (an object: its name, components and children; a
// ScriptableObject: its type and fields); art is a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		/// <summary>
		/// These bytes are the text re-encoded as UTF-8, not the file's raw bytes as in Unity.
		/// </summary>
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Type[] art = { typeof(Texture), typeof(Material), typeof(AudioClip), typeof(Shader) };

		public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object asset = LoadAsset(path);
			if (asset == null)
				return art.Any(a => a.IsAssignableFrom(type) || type.IsAssignableFrom(a) && type != typeof(Object)) ? Blank(type, Path.GetFileName(path)) : null;
			return As(asset, type);
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Folder, path);
			if (!Directory.Exists(dir)) return new Object[0];
			// Only .json files are listed here, so an asset kept as a lone .txt file is left out.
			// Unity's LoadAll returns text assets too.
			return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => As(LoadAsset(Path.GetRelativePath(Folder, f)[..^5].Replace('\\', '/')), type))
				.Where(o => o != null).ToArray();
		}

		/// <summary>
		/// Nothing is unloaded, and the operation is already done when returned. Unity frees unused
		/// assets asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		static Object As(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset)) return asset;
			return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

		static Object Blank(Type type, string name)
		{
			Type t = type.IsAbstract || type == typeof(Object) ? typeof(Texture2D) : type;
			var o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}

		static Object LoadAsset(string path)
		{
			if (cache.TryGetValue(path, out Object cached) && cached) return cached;
			string file = Path.Combine(Folder, path + ".json");
			if (File.Exists(Path.Combine(Folder, path + ".txt")))
				return cache[path] = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(Path.Combine(Folder, path + ".txt")) };
			if (!File.Exists(file)) return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				Object asset = Read(doc.RootElement, Path.GetFileName(path));
				cache[path] = asset;
				return asset;
			}
		}

		/// <summary>Builds a prefab (an inactive-in-scene hierarchy) or a ScriptableObject from its JSON.</summary>
		public static Object Read(JsonElement json, string name)
		{
			if (json.TryGetProperty("type", out JsonElement typeName) && !json.TryGetProperty("components", out _))
			{
				var so = (ScriptableObject)Activator.CreateInstance(FindType(typeName.GetString()), true);
				so.name = name;
				var soLoader = new Loader(null);
				soLoader.Fill(so, json);
				return so;
			}
			var loader = new Loader(null);
			GameObject root = loader.Build(json, null, name);
			loader.FillAll();
			return root;
		}

		/// <summary>Finds a type of the game, its plug-ins or the engine by its name.</summary>
		public static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name);
				if (t != null) return t;
			}
			throw new ArgumentException("Unknown type " + name);
		}

		class Loader
		{
			readonly List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
			GameObject root;

			public Loader(GameObject root) { this.root = root; }

			public GameObject Build(JsonElement json, Transform parent, string name)
			{
				var go = new GameObject(json.TryGetProperty("name", out JsonElement n) ? n.GetString() : name, true);
				if (root == null) root = go;
				if (json.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
				if (json.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
				if (json.TryGetProperty("active", out JsonElement active)) go.activeSelfFlag = active.GetBoolean();
				if (json.TryGetProperty("position", out JsonElement pos)) go.transform.localPosition = (Vector3)Value(pos, typeof(Vector3));
				if (parent != null) go.transform.SetParent(parent, false);
				if (json.TryGetProperty("components", out JsonElement comps))
					foreach (JsonElement c in comps.EnumerateArray())
					{
						Type t = FindType(c.GetProperty("type").GetString());
						Component comp = t == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(t, true);
						if (!(comp is Transform)) go.AttachComponent(comp);
						pending.Add(new KeyValuePair<Component, JsonElement>(comp, c.Clone()));
					}
				if (json.TryGetProperty("children", out JsonElement children))
					foreach (JsonElement c in children.EnumerateArray()) Build(c, go.transform, "GameObject");
				return go;
			}

			public void FillAll()
			{
				foreach (var p in pending) Fill(p.Key, p.Value);
			}

			public void Fill(object target, JsonElement json)
			{
				foreach (JsonProperty p in json.EnumerateObject())
				{
					if (p.Name == "type") continue;
					MemberInfo m = Member(target.GetType(), p.Name);
					if (m is FieldInfo f) f.SetValue(target, Value(p.Value, f.FieldType));
					else if (m is PropertyInfo pi) pi.SetValue(target, Value(p.Value, pi.PropertyType));
					else Debug.LogWarning("No field " + p.Name + " on " + target.GetType().Name);
				}
			}

			static MemberInfo Member(Type type, string name)
			{
				for (Type t = type; t != null; t = t.BaseType)
				{
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					MemberInfo m = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
					if (m != null && !(m is PropertyInfo pi && !pi.CanWrite)) return m;
				}
				return null;
			}

			public object Value(JsonElement v, Type type)
			{
				if (v.ValueKind == JsonValueKind.Null) return null;
				if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
				if (type == typeof(bool)) return v.GetBoolean();
				if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString().Replace("|", ","), true) : Enum.ToObject(type, v.GetInt32());
				if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type);
				if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) || type == typeof(Vector4) || type == typeof(Quaternion))
				{
					float[] a = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
					float At(int i, float d) => i < a.Length ? a[i] : d;
					if (type == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
					if (type == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
					if (type == typeof(Vector4)) return new Vector4(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
					if (type == typeof(Quaternion)) return Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
					return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
				}
				if (type.IsArray)
				{
					JsonElement[] items = v.EnumerateArray().ToArray();
					Array arr = Array.CreateInstance(type.GetElementType(), items.Length);
					for (int i = 0; i < items.Length; i++) arr.SetValue(Value(items[i], type.GetElementType()), i);
					return arr;
				}
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					var list = (IList)Activator.CreateInstance(type);
					foreach (JsonElement e in v.EnumerateArray()) list.Add(Value(e, type.GetGenericArguments()[0]));
					return list;
				}
				if (typeof(Object).IsAssignableFrom(type)) return Reference(v.GetString(), type);
				object obj = Cloner.Create(type);
				Fill(obj, v);
				return obj;
			}

			Object Reference(string path, Type type)
			{
				if (path.StartsWith("res:")) return Load(path.Substring(4), type);
				if (art.Any(a => a.IsAssignableFrom(type))) return Blank(type, path);
				Transform t = path == root.name || path == "" ? root.transform : root.transform.Find(path);
				if (t == null) throw new ArgumentException("No object " + path + " in " + root.name);
				return type == typeof(GameObject) ? t.gameObject : type == typeof(Object) ? (Object)t.gameObject : t.gameObject.GetComponent(type);
			}
		}
	}
}
