// Stand-in for the Unity engine: the deep copy behind Instantiate, remapping references inside the copied hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class HierarchyCloner
	{
		public static Dictionary<Object, Object> Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			CreateCopies(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			return map;
		}

		private static void CreateCopies(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.activeSelf);
			copy.layer = source.layer;
			map[source] = copy;
			Transform sourceTransform = source.transform;
			Transform copyTransform = copy.transform;
			map[sourceTransform] = copyTransform;
			copyTransform.SetParent(parent, false);
			copyTransform.localPosition = sourceTransform.localPosition;
			copyTransform.localRotation = sourceTransform.localRotation;
			copyTransform.localScale = sourceTransform.localScale;
			foreach (Component component in source.components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
				componentCopy.Attach(copy);
				if (component is Behaviour)
				{
					((Behaviour)componentCopy).CopyEnabled((Behaviour)component);
				}
				map[component] = componentCopy;
			}
			foreach (Transform child in sourceTransform.children)
			{
				CreateCopies(child.gameObject, copyTransform, map);
			}
		}

		/// <summary>
		/// Copies the fields Unity serializes; the engine's own types keep all their state.
		/// </summary>
		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in JsonUtility.SerializedFields(source.GetType(), true))
			{
				field.SetValue(target, CopyValue(field.GetValue(source), field.GetValue(target), map));
			}
		}

		private static object CopyValue(object value, object current, Dictionary<Object, Object> map)
		{
			if (value == null)
			{
				// A null field stays null in the copy, whereas Unity's serializer gives a null
				// field of a [Serializable] class type a new, empty instance.
				return null;
			}
			Object engineObject = value as Object;
			if (!ReferenceEquals(engineObject, null))
			{
				Object mapped;
				return map.TryGetValue(engineObject, out mapped) ? mapped : engineObject;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string)
			{
				return value;
			}
			string space = type.Namespace ?? string.Empty;
			bool system = space.StartsWith("System", StringComparison.Ordinal);
			if (type.IsArray)
			{
				Array array = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), null, map), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, null, map));
				}
				return list;
			}
			if (type.IsValueType)
			{
				if (!system && space != "UnityEngine")
				{
					CopyFields(value, value, map);
				}
				return value;
			}
			if (!system && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, map);
				return copy;
			}
			return current;
		}
	}
}
