// Stand-in for UnityEngine's JsonUtility (the engine is not on this machine): JSON of an object's serialized fields, by reflection over System.Text.Json; written for this project, not the engine's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads the serialized fields, as the engine's serializer picks them: instance
    /// fields that are public or [SerializeField], not [NonSerialized], not readonly, of a
    /// serializable type (primitives, strings, enums (as ints), [Serializable] classes and structs
    /// such as Vector3 or Color (as objects of their fields), arrays and List&lt;T&gt; of those, and
    /// object references (as {"instanceID": n}, which reading leaves as they are)). Fields of base
    /// classes come first. Nesting stops at depth 10. A null nested class, list or string is
    /// written as an empty one, as the engine never holds those as null.
    /// </summary>
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            Type type = obj.GetType();
            if (!IsCompound(type))
            {
                return "{}";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions
                {
                    Indented = prettyPrint,
                    IndentSize = 4,
                    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
                };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            JsonObject root = ParseObject(json);
            object result = Serialization.Create(type);
            ReadInto(root, result, 0);
            return result;
        }

        private static JsonObject ParseObject(string json)
        {
            JsonNode node;
            try
            {
                node = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException exception)
            {
                throw new ArgumentException("JSON parse error: " + exception.Message, exception);
            }
            JsonObject root = node as JsonObject;
            if (root == null)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return root;
        }

        // ---- which fields and types ----

        private static bool IsStandInObject(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && type.Assembly == typeof(JsonUtility).Assembly;
        }

        private static bool IsSimple(Type type)
        {
            return type.IsPrimitive || type == typeof(string) || type.IsEnum;
        }

        /// <summary>A class or struct written as a JSON object of its fields.</summary>
        private static bool IsCompound(Type type)
        {
            if (IsSimple(type) || type.IsArray || type.IsAbstract || type.IsInterface || type.IsPointer)
            {
                return false;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return !IsStandInObject(type) || typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type);
            }
            if (type.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                return true;
            }
            // The engine's own value types (Vector3, Color, ...) are always serializable.
            return type.IsValueType && type.Assembly == typeof(JsonUtility).Assembly && type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        // ---- writing ----

        private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (FieldInfo field in Serialization.Fields(obj.GetType()))
            {
                Type fieldType = field.FieldType;
                Type element = ElementType(fieldType);
                Type nested = element ?? fieldType;
                if (IsCompound(nested) && !typeof(Object).IsAssignableFrom(nested) && depth + 1 > MaxDepth)
                {
                    continue;
                }
                writer.WritePropertyName(field.Name);
                WriteValue(writer, fieldType, field.GetValue(obj), depth + 1);
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value, int depth)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
                return;
            }
            if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
                return;
            }
            if (type.IsPrimitive)
            {
                WritePrimitive(writer, value);
                return;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object reference = value as Object;
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", reference != null ? reference.GetInstanceID() : 0);
                writer.WriteEndObject();
                return;
            }
            Type element = ElementType(type);
            if (element != null)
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
                return;
            }
            WriteObject(writer, value ?? Serialization.Create(type), depth);
        }

        private static void WritePrimitive(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case bool b:
                    writer.WriteBooleanValue(b);
                    break;
                case float f:
                    if (float.IsFinite(f))
                    {
                        writer.WriteNumberValue(f);
                    }
                    else
                    {
                        writer.WriteStringValue(f.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    break;
                case double d:
                    if (double.IsFinite(d))
                    {
                        writer.WriteNumberValue(d);
                    }
                    else
                    {
                        writer.WriteStringValue(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    break;
                case ulong ul:
                    writer.WriteNumberValue(ul);
                    break;
                case char c:
                    writer.WriteNumberValue((int)c);
                    break;
                default:
                    writer.WriteNumberValue(Convert.ToInt64(value));
                    break;
            }
        }

        // ---- reading ----

        private static void ReadInto(JsonObject json, object target, int depth)
        {
            foreach (FieldInfo field in Serialization.Fields(target.GetType()))
            {
                JsonNode node;
                if (!json.TryGetPropertyValue(field.Name, out node))
                {
                    continue;
                }
                field.SetValue(target, ReadValue(node, field.FieldType, field.GetValue(target), depth + 1));
            }
        }

        /// <summary>The value of node as type; the existing value when the JSON does not fit the type.</summary>
        private static object ReadValue(JsonNode node, Type type, object existing, int depth)
        {
            if (type == typeof(string))
            {
                if (node == null)
                {
                    return "";
                }
                string text;
                return node is JsonValue textValue && textValue.TryGetValue(out text) ? text : existing;
            }
            if (type.IsEnum)
            {
                object number = ReadNumber(node, Enum.GetUnderlyingType(type));
                if (number != null)
                {
                    return Enum.ToObject(type, number);
                }
                string name;
                object parsed;
                if (node is JsonValue nameValue && nameValue.TryGetValue(out name) && Enum.TryParse(type, name, out parsed))
                {
                    return parsed;
                }
                return existing;
            }
            if (type == typeof(bool))
            {
                bool flag;
                return node is JsonValue flagValue && flagValue.TryGetValue(out flag) ? flag : existing;
            }
            if (type.IsPrimitive)
            {
                return ReadNumber(node, type) ?? existing;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // References cannot be looked up from an id here: they stay as they are.
                return existing;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                JsonArray array = node as JsonArray;
                if (node != null && array == null)
                {
                    return existing;
                }
                IList items = type.IsArray
                    ? (IList)Array.CreateInstance(element, array == null ? 0 : array.Count)
                    : (IList)Activator.CreateInstance(type);
                if (array != null)
                {
                    for (int i = 0; i < array.Count; i++)
                    {
                        object item = ReadValue(array[i], element, DefaultOf(element), depth);
                        if (type.IsArray)
                        {
                            items[i] = item;
                        }
                        else
                        {
                            items.Add(item);
                        }
                    }
                }
                return items;
            }
            if (node != null && !(node is JsonObject))
            {
                return existing;
            }
            object instance = existing ?? Serialization.Create(type);
            if (node != null && depth <= MaxDepth)
            {
                ReadInto((JsonObject)node, instance, depth);
            }
            return instance;
        }

        private static object DefaultOf(Type type)
        {
            if (type == typeof(string))
            {
                return "";
            }
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static object ReadNumber(JsonNode node, Type type)
        {
            JsonValue value = node as JsonValue;
            if (value == null)
            {
                return null;
            }
            JsonElement element;
            if (!value.TryGetValue(out element))
            {
                // A value made in code rather than parsed: go through its text.
                element = JsonDocument.Parse(value.ToJsonString()).RootElement;
            }
            try
            {
                if (element.ValueKind == JsonValueKind.String)
                {
                    string text = element.GetString();
                    if (type == typeof(float))
                    {
                        return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (type == typeof(double))
                    {
                        return double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    return null;
                }
                if (element.ValueKind != JsonValueKind.Number)
                {
                    return null;
                }
                if (type == typeof(float))
                {
                    return element.GetSingle();
                }
                if (type == typeof(double))
                {
                    return element.GetDouble();
                }
                if (type == typeof(ulong))
                {
                    return element.GetUInt64();
                }
                if (type == typeof(char))
                {
                    return (char)element.GetInt32();
                }
                long whole;
                if (element.TryGetInt64(out whole))
                {
                    return Convert.ChangeType(whole, type);
                }
                return Convert.ChangeType(Math.Round(element.GetDouble()), type);
            }
            catch (Exception exception) when (exception is FormatException || exception is OverflowException || exception is InvalidOperationException)
            {
                return null;
            }
        }
    }
}
