// Stand-in for the Unity engine: JsonUtility, filling serialized fields from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			// Malformed JSON throws a JsonException here, while Unity's JsonUtility throws an
			// ArgumentException.
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				Fill(objectToOverwrite, document.RootElement);
			}
		}

		/// <summary>
		/// The fields Unity serializes: public or [SerializeField], and neither [NonSerialized], readonly
		/// nor a delegate; with engineState, the private ones of the engine's own types too.
		/// </summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type, bool engineState = false)
		{
			for (Type current = type; current != typeof(MonoBehaviour) && current != typeof(Behaviour) && current != typeof(Component) && current != typeof(object) && current != typeof(ValueType); current = current.BaseType)
			{
				bool engineType = engineState && current.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(field.FieldType) && (engineType || field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
					{
						yield return field;
					}
				}
			}
		}

		private static void Fill(object target, JsonElement element)
		{
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				JsonElement value;
				if (element.TryGetProperty(field.Name, out value))
				{
					field.SetValue(target, Read(value, field.FieldType, field.GetValue(target)));
				}
			}
		}

		private static object Read(JsonElement value, Type type, object current)
		{
			if (typeof(Object).IsAssignableFrom(type) || value.ValueKind == JsonValueKind.Null)
			{
				return current;
			}
			if (type == typeof(string))
			{
				return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
			}
			if (type == typeof(bool))
			{
				return value.ValueKind == JsonValueKind.Number ? value.GetInt32() != 0 : value.GetBoolean();
			}
			if (type.IsEnum)
			{
				return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt64());
			}
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(value.GetDecimal(), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
				int index = 0;
				foreach (JsonElement item in value.EnumerateArray())
				{
					array.SetValue(Read(item, type.GetElementType(), null), index++);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in value.EnumerateArray())
				{
					list.Add(Read(item, type.GetGenericArguments()[0], null));
				}
				return list;
			}
			if (value.ValueKind != JsonValueKind.Object)
			{
				return current;
			}
			// A class-typed field is filled whether or not its type is [Serializable], while
			// Unity's JsonUtility fills only fields of serializable types.
			object result = current ?? Activator.CreateInstance(type, true);
			Fill(result, value);
			return result;
		}
	}
}
