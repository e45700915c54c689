// Stand-in for Unity's JsonUtility: writes and reads an object's serialized fields (public ones and [SerializeField]
// ones, not [NonSerialized]) as JSON by reflection: numbers, bools, strings, enums (as numbers), arrays, List<T> and
// nested [Serializable] classes and structs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		// Unity stops following nested objects this deep.
		const int MaxDepth = 10;

		// Returned by Read when the JSON value does not fit the field, which then keeps its value.
		static readonly object Skip = new object();

		public static string ToJson(object obj)
		{
			if (obj == null)
			{
				return "";
			}
			var options = new JsonWriterOptions
			{
				Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			};
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, options))
				{
					WriteObject(writer, obj, 0);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static T FromJson<T>(string json)
		{
			object result = FromJson(json, typeof(T));
			return result == null ? default(T) : (T)result;
		}

		static object FromJson(string json, Type type)
		{
			if (type == null)
			{
				throw new ArgumentNullException(nameof(type));
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
			}
			if (string.IsNullOrWhiteSpace(json))
			{
				return null;
			}
			object target = Create(type);
			using (JsonDocument document = Parse(json))
			{
				ReadObject(document.RootElement, target, 0);
			}
			return target;
		}

		static JsonDocument Parse(string json)
		{
			JsonDocument document;
			try
			{
				document = JsonDocument.Parse(json);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
			if (document.RootElement.ValueKind != JsonValueKind.Object)
			{
				document.Dispose();
				throw new ArgumentException("JSON must represent an object type.");
			}
			return document;
		}

		static bool IsSupported(Type t)
		{
			if (t.IsPrimitive)
			{
				return t != typeof(IntPtr) && t != typeof(UIntPtr);
			}
			if (t.IsEnum || t == typeof(string))
			{
				return true;
			}
			Type element = ElementType(t);
			if (element != null)
			{
				// Unity does not serialize a collection of collections.
				return ElementType(element) == null && IsSupported(element);
			}
			return !t.IsAbstract
				&& !t.IsGenericType
				&& t.IsDefined(typeof(SerializableAttribute), false)
				&& t.Assembly != typeof(object).Assembly
				&& !typeof(Object).IsAssignableFrom(t);
		}

		// The element type of a one-dimensional array or a List<T>; null for anything else.
		static Type ElementType(Type t)
		{
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 ? t.GetElementType() : null;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return t.GetGenericArguments()[0];
			}
			return null;
		}

		static object Create(Type t)
		{
			if (t == typeof(string))
			{
				return "";
			}
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
			{
				return Activator.CreateInstance(t, true);
			}
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
		{
			writer.WriteStartObject();
			if (depth < MaxDepth)
			{
				foreach (FieldInfo f in Serializer.SerializedFields(obj.GetType()).Where(f => IsSupported(f.FieldType)))
				{
					writer.WritePropertyName(f.Name);
					WriteValue(writer, f.FieldType, f.GetValue(obj), depth);
				}
			}
			writer.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter writer, Type t, object value, int depth)
		{
			Type element = ElementType(t);
			if (t == typeof(string))
			{
				writer.WriteStringValue((string)value ?? "");
			}
			else if (t == typeof(bool))
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (t == typeof(float))
			{
				writer.WriteNumberValue((float)value);
			}
			else if (t == typeof(double))
			{
				writer.WriteNumberValue((double)value);
			}
			else if (t == typeof(ulong))
			{
				writer.WriteNumberValue((ulong)value);
			}
			else if (t.IsPrimitive || t.IsEnum)
			{
				writer.WriteNumberValue(Convert.ToInt64(value));
			}
			else if (element != null)
			{
				writer.WriteStartArray();
				if (value != null)
				{
					foreach (object item in (IEnumerable)value)
					{
						WriteValue(writer, element, item, depth);
					}
				}
				writer.WriteEndArray();
			}
			else
			{
				// Unity has no null for a nested object: it writes one with default fields.
				WriteObject(writer, value ?? Create(t), depth + 1);
			}
		}

		static void ReadObject(JsonElement json, object target, int depth)
		{
			if (depth >= MaxDepth)
			{
				return;
			}
			foreach (FieldInfo f in Serializer.SerializedFields(target.GetType()).Where(f => IsSupported(f.FieldType)))
			{
				if (json.TryGetProperty(f.Name, out JsonElement value))
				{
					object read = Read(value, f.FieldType, f.GetValue(target), depth);
					if (read != Skip)
					{
						f.SetValue(target, read);
					}
				}
			}
		}

		static object Read(JsonElement json, Type t, object current, int depth)
		{
			Type element = ElementType(t);
			if (t == typeof(string))
			{
				return json.ValueKind == JsonValueKind.String ? json.GetString() : Skip;
			}
			if (t == typeof(bool))
			{
				return json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False ? json.GetBoolean() : Skip;
			}
			if (t.IsPrimitive || t.IsEnum)
			{
				return json.ValueKind == JsonValueKind.Number ? ReadNumber(json, t) : Skip;
			}
			if (element != null)
			{
				if (json.ValueKind != JsonValueKind.Array)
				{
					return Skip;
				}
				var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (JsonElement item in json.EnumerateArray())
				{
					object read = Read(item, element, null, depth);
					items.Add(read == Skip ? Create(element) : read);
				}
				if (!t.IsArray)
				{
					return items;
				}
				Array array = Array.CreateInstance(element, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			if (json.ValueKind != JsonValueKind.Object)
			{
				return Skip;
			}
			object target = current ?? Create(t);
			ReadObject(json, target, depth + 1);
			return target;
		}

		static object ReadNumber(JsonElement json, Type t)
		{
			Type n = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
			try
			{
				object value;
				if (n == typeof(float) || n == typeof(double))
				{
					value = Convert.ChangeType(json.GetDouble(), n);
				}
				else if (n == typeof(ulong) && json.TryGetUInt64(out ulong u))
				{
					value = u;
				}
				else if (json.TryGetInt64(out long l))
				{
					value = Convert.ChangeType(l, n);
				}
				else
				{
					value = Convert.ChangeType(Math.Truncate(json.GetDouble()), n);
				}
				return t.IsEnum ? Enum.ToObject(t, value) : value;
			}
			catch (OverflowException)
			{
				return Skip;
			}
		}
	}
}
