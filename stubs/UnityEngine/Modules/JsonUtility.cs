// Stand-in for UnityEngine's JsonUtility (the engine is not on this machine): JSON of an object's serialized fields, by reflection over System.Text.Json; written for this project, not the engine's source.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads the serialized fields (Serialization.Fields, bases first): numbers, bools,
    /// strings and enums (as ints), [Serializable] classes and structs such as Vector3 (as objects
    /// of their fields), and lists and arrays of those.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    WriteObject(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>A new T (its constructor runs) with the fields found in the JSON read into it.</summary>
        public static T FromJson<T>(string json)
        {
            object result = Serialization.Create(typeof(T));
            ReadInto(JsonNode.Parse(json).AsObject(), result);
            return (T)result;
        }

        private static bool IsSimple(Type type)
        {
            return type.IsPrimitive || type == typeof(string) || type.IsEnum;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            return Serialization.IsList(type) ? type.GetGenericArguments()[0] : null;
        }

        // ---- writing ----

        private static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (FieldInfo field in Serialization.Fields(obj.GetType()))
            {
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.FieldType, field.GetValue(obj));
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    WriteValue(writer, element, item);
                }
                writer.WriteEndArray();
            }
            else if (IsSimple(type))
            {
                JsonSerializer.Serialize(writer, value, type);
            }
            else
            {
                WriteObject(writer, value);
            }
        }

        // ---- reading ----

        private static void ReadInto(JsonObject json, object target)
        {
            foreach (FieldInfo field in Serialization.Fields(target.GetType()))
            {
                JsonNode node;
                if (json.TryGetPropertyValue(field.Name, out node))
                {
                    field.SetValue(target, ReadValue(node, field.FieldType));
                }
            }
        }

        private static object ReadValue(JsonNode node, Type type)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                JsonArray array = node.AsArray();
                IList items = type.IsArray
                    ? Array.CreateInstance(element, array.Count)
                    : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = ReadValue(array[i], element);
                    if (type.IsArray)
                    {
                        items[i] = item;
                    }
                    else
                    {
                        items.Add(item);
                    }
                }
                return items;
            }
            if (IsSimple(type))
            {
                return node.Deserialize(type);
            }
            object instance = Serialization.Create(type);
            ReadInto(node.AsObject(), instance);
            return instance;
        }
    }
}
