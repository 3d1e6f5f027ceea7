// Stand-in for UnityEngine.JsonUtility: Unity's field rules (Engine.SerializedFields) written and read with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine {
    public static class JsonUtility {
        static readonly object Skip = new object();
        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        static JsonUtility() => Engine.Resetting += placeholders.Clear;

        public static string ToJson(object obj, bool prettyPrint = false) => obj == null ? "" : WriteObject(obj, obj.GetType(), 0)
            .ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

        public static T FromJson<T>(string json) {
            if (string.IsNullOrEmpty(json)) return default;
            // Unity's FromJson refuses MonoBehaviour and ScriptableObject types and points to
            // FromJsonOverwrite instead; this stub builds any type through New, using a
            // parameterless constructor or an uninitialized object, and then fills it.
            object result = New(typeof(T));
            FromJsonOverwrite(json, result);
            return (T)result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) {
            if (string.IsNullOrEmpty(json)) return;
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            Fill((JsonObject)JsonNode.Parse(json, null, options), objectToOverwrite, objectToOverwrite.GetType(), 0);
        }

        static IEnumerable<FieldInfo> Fields(Type t) => Engine.SerializedFields(t).Where(f => CanSerialize(f.FieldType, true));

        // Primitives, strings, enums, Unity objects, one level of List<T> or T[], and [Serializable] classes and structs.
        static bool CanSerialize(Type t, bool collection) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (Element(t) is Type e ? collection && CanSerialize(e, false)
                : !t.IsAbstract && !t.ContainsGenericParameters && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false));

        static Type Element(Type t) => t.IsArray ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        // Art assets (sprites, clips, mixer parts...) are given by name; scene objects and other assets are not written.
        static bool IsArt(Type t) => t != typeof(Object) && !typeof(ScriptableObject).IsAssignableFrom(t)
            && !typeof(Component).IsAssignableFrom(t) && !typeof(GameObject).IsAssignableFrom(t);

        static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // Unity stops following nested classes 10 levels down.
        static JsonObject WriteObject(object obj, Type t, int depth) {
            var json = new JsonObject();
            if (depth <= 10) {
                foreach (FieldInfo f in Fields(t)) json[f.Name] = Write(f.GetValue(obj), f.FieldType, depth + 1);
            }
            return json;
        }

        static JsonNode Write(object value, Type t, int depth) {
            if (t == typeof(string)) return (string)value ?? "";
            if (t == typeof(bool)) return (bool)value;
            if (t == typeof(float)) return (float)value;
            if (t == typeof(double)) return (double)value;
            if (t.IsPrimitive || t.IsEnum) return Convert.ToInt64(value);
            // Unity writes an Object reference as its instance ID; this stub writes an art asset's
            // name, and null for scene objects, ScriptableObjects and any missing reference.
            if (typeof(Object).IsAssignableFrom(t)) return value is Object asset && asset != null && IsArt(asset.GetType()) ? asset.name : null;
            if (Element(t) is Type e) return new JsonArray(((IEnumerable)value ?? Array.Empty<object>()).Cast<object>().Select(x => Write(x, e, depth)).ToArray());
            // Unity has no null for plain serializable classes: a missing one is written with its defaults.
            return WriteObject(value ?? New(t), t, depth);
        }

        static void Fill(JsonObject json, object target, Type t, int depth) {
            foreach (FieldInfo f in Fields(t)) {
                if (!json.TryGetPropertyValue(f.Name, out JsonNode node)) continue;
                object value = Read(node, f.FieldType, f.GetValue(target), depth + 1);
                if (value != Skip) f.SetValue(target, value);
            }
        }

        // Skip leaves the field as it is.
        static object Read(JsonNode node, Type t, object existing, int depth) {
            if (typeof(Object).IsAssignableFrom(t)) {
                if (!IsArt(t) || t.IsAbstract) return Skip;
                string name = node?.GetValueKind() == JsonValueKind.String ? (string)node : null;
                // Where Unity would resolve an instance ID, this stub gives a blank placeholder
                // asset of the field's type named by the string, or null for an empty or
                // non-string value; fields holding scene objects or ScriptableObjects keep their
                // value.
                return string.IsNullOrEmpty(name) ? null : Placeholder(t, name);
            }
            if (node == null) return Skip;
            if (Element(t) is Type e) {
                if (!(node is JsonArray array)) return Skip;
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (JsonNode item in array) {
                    object value = Read(item, e, null, depth);
                    list.Add(value != Skip ? value : e == typeof(string) ? "" : typeof(Object).IsAssignableFrom(e) ? null : New(e));
                }
                if (!t.IsArray) return list;
                Array result = Array.CreateInstance(e, list.Count);
                list.CopyTo(result, 0);
                return result;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) {
                try {
                    JsonValueKind kind = node.GetValueKind();
                    if (t == typeof(string)) return node is JsonValue ? node.ToString() : Skip;
                    if (t.IsEnum) return kind == JsonValueKind.String ? Enum.Parse(t, (string)node, true) : Enum.ToObject(t, node.GetValue<long>());
                    if (t == typeof(bool)) return kind == JsonValueKind.Number ? node.GetValue<double>() != 0 : node.GetValue<bool>();
                    if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(node.GetValue<double>(), t);
                    return Convert.ChangeType(node.AsValue().TryGetValue(out long whole) ? whole : (long)node.GetValue<double>(), t);
                } catch {
                    return Skip;
                }
            }
            if (!(node is JsonObject json) || depth > 10) return Skip;
            object target = existing ?? New(t);
            Fill(json, target, t, depth);
            return target;
        }

        // One blank asset per (type, name), so the same name always gives the same object.
        static Object Placeholder(Type t, string name) {
            if (!placeholders.TryGetValue((t, name), out Object asset) || asset == null) {
                asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                placeholders[(t, name)] = asset;
            }
            return asset;
        }
    }
}
