// Stand-in for Unity's Instantiate: clones a hierarchy and points the clone's references at the cloned objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original)
		{
			if (original is ScriptableObject)
			{
				// The copy keeps the original's name here, while Unity's Instantiate also adds
				// "(Clone)" to the name of a copied ScriptableObject.
				var copy = original.CloneShallow();
				copy.destroyed = false;
				return copy;
			}
			var sourceGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = CloneTree(sourceGo, map);
			clone.name = sourceGo.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			if (clone.activeInHierarchy) Wake(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, true) { tag = source.tag };
			go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			foreach (var c in source.components)
			{
				var copy = CopyComponent(c);
				copy.owner = go;
				copy.awoken = copy.started = false;
				copy.destroyed = false;
				if (copy is Transform t)
				{
					t.parentTransform = null;
					t.children = new List<Transform>();
					go.transform = t;
				}
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform)
			{
				var childClone = CloneTree(child.gameObject, map);
				childClone.transform.parentTransform = go.transform;
				go.transform.children.Add(childClone.transform);
			}
			return go;
		}

		// Engine components are copied whole; game scripts get fresh instances with their serialized fields copied.
		static Component CopyComponent(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly) return (Component)c.CloneShallow();
			var copy = (Component)Activator.CreateInstance(c.GetType(), true);
			// Field values are copied by reference, so a List of plain values, a nested
			// serializable class or a Dictionary is shared between the original and the clone.
			// Unity gives the clone its own copies of serialized data, and it leaves fields of
			// types it does not serialize, such as Dictionary, at their constructor values.
			foreach (var f in Serializer.SerializedFields(c.GetType())) f.SetValue(copy, f.GetValue(c));
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var type = c.GetType(); type != null && type != typeof(Object); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.DeclaringType == typeof(Component)) continue;
					var value = f.GetValue(c);
					if (value != null) f.SetValue(c, RemapValue(value, f.FieldType, map));
				}
		}

		static object RemapValue(object value, Type type, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is UnityEventBase e) return e.CloneRemapped(map);
			if (value is Array array && typeof(Object).IsAssignableFrom(type.GetElementType()))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), null, map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
				&& typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(RemapValue(item, null, map));
				return copy;
			}
			return value;
		}

		static void Wake(GameObject go)
		{
			foreach (var c in go.components.ToArray()) Engine.WakeComponent(c);
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Wake(child.gameObject);
		}
	}

	internal static class Serializer
	{
		/// <summary>The fields Unity serializes, base class first: public or [SerializeField], not static, const, readonly or [NonSerialized].</summary>
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			var fields = new List<FieldInfo>();
			for (var t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
			return fields;
		}

		/// <summary>After AddComponent, null UnityEvent and List fields are created, as Unity's serializer does.</summary>
		internal static void CreateEmptyFields(object target)
		{
			foreach (var f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null || f.FieldType.IsAbstract) continue;
				bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
				if (list || typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
					f.SetValue(target, Activator.CreateInstance(f.FieldType));
			}
		}
	}
}
