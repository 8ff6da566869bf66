// Unity's serialization rules as Instantiate applies them: public or [SerializeField] fields of
// serializable types are copied to the clone, references inside the copied tree are re-pointed to
// the clone's objects; other fields keep what the clone's own constructor gave them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Serialization
	{
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The serialized fields of a type, base classes included.</summary>
		public static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] found;
			if (cache.TryGetValue(type, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
					if (!IsSerializable(f.FieldType)) continue;
					list.Add(f);
				}
			}
			found = list.ToArray();
			cache[type] = found;
			return found;
		}

		public static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
			if (t.IsGenericTypeDefinition || t.IsInterface || t.IsAbstract) return false;
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
			return t.IsSerializable && !t.IsGenericType && t.Namespace != "System" && !t.FullName.StartsWith("System.");
		}

		static bool IsElement(Type t)
		{
			return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), f.GetValue(to), f.FieldType, map, 0));
		}

		static object CopyValue(object value, object current, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return typeof(Object).IsAssignableFrom(type) ? null : current;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			if (!(value is Object) && typeof(Object).IsAssignableFrom(type)) return null;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return value;
			if (depth > 8) return current;
			if (type.IsArray)
			{
				Array src = (Array)value;
				Type et = type.GetElementType();
				Array dst = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), null, et, map, depth + 1), i);
				return dst;
			}
			if (value is IList)
			{
				Type et = type.GetGenericArguments()[0];
				IList dst = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)value) dst.Add(CopyValue(e, null, et, map, depth + 1));
				return dst;
			}
			object copy = current ?? Activator.CreateInstance(value.GetType(), true);
			foreach (FieldInfo f in Fields(value.GetType()))
				f.SetValue(copy, CopyValue(f.GetValue(value), f.GetValue(copy), f.FieldType, map, depth + 1));
			return copy;
		}
	}
}
