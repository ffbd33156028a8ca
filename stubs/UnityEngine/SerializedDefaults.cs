// The defaults Unity's serializer gives a new component's serialized fields: arrays and lists empty, strings "",
// [Serializable] classes and UnityEvents new (engine stand-in, see README).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	static class SerializedDefaults
	{
		internal static void SetDefaults(object target) { SetDefaults(target, 0); }

		static void SetDefaults(object target, int depth)
		{
			// Filling stops at depth 5, so an object created five levels down is left as its
			// constructor made it; Unity's serializer goes to depth 10.
			if (depth > 4) return;
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetCustomAttribute(typeof(NonSerializedAttribute)) != null) continue;
					if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) continue;
					if (f.GetValue(target) != null) continue;
					object value = Default(f.FieldType, depth);
					if (value != null) f.SetValue(target, value);
				}
			}
		}

		static object Default(Type type, int depth)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return null;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Activator.CreateInstance(type);
			if (typeof(Events.UnityEventBase).IsAssignableFrom(type) && !type.IsAbstract) return Activator.CreateInstance(type);
			if (type.IsClass && !type.IsAbstract && type.GetCustomAttribute(typeof(SerializableAttribute)) != null && type.GetConstructor(Type.EmptyTypes) != null && !typeof(IEnumerable).IsAssignableFrom(type))
			{
				object value = Activator.CreateInstance(type);
				SetDefaults(value, depth + 1);
				return value;
			}
			return null;
		}
	}
}
