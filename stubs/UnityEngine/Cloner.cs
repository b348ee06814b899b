// Stand-in for Unity's Instantiate: clones a whole hierarchy, copying every field, with references
// inside the copied hierarchy pointed at the copies, then runs Awake/OnEnable on the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Shell(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			if (root.activeInHierarchy) PlayerLoop.ActivationChanged(root, true);
			return (Object)map[original];
		}

		/// <summary>A new instance as Unity's deserializer makes it: by its parameterless constructor where it has one.</summary>
		internal static object Create(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				go.AttachComponent(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.Children()) Shell(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// This loop also copies private fields that lack [SerializeField], and
					// readonly fields of value type or string. Unity's Instantiate copies only the
					// fields its serializer keeps, and it leaves those out. So a clone here can
					// carry state that a Unity clone would not.
					if (f.IsNotSerialized || (f.IsInitOnly && !f.FieldType.IsValueType && f.FieldType != typeof(string))) continue;
					object v = f.GetValue(from);
					if (Copyable(f.FieldType, v)) f.SetValue(to, Copy(v, map));
				}
		}

		static bool Copyable(Type type, object v)
		{
			if (v == null || type.IsValueType || v is string || v is Object) return true;
			if (v is Array || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) return true;
			return type.IsSerializable && !(v is Delegate) && !(v is IEnumerable);
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(Copy(item, map));
				return copy;
			}
			if (v.GetType().IsValueType) return v;
			// Through the map, a plain serializable object that is reached twice stays one shared
			// copy. Unity's default serialization does not keep such shared references, so each
			// field there gets its own copy.
			if (map.TryGetValue(v, out object done)) return done;
			object obj = Create(v.GetType());
			map[v] = obj;
			CopyFields(v, obj, map);
			return obj;
		}
	}
}
