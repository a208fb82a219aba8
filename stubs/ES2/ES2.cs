// Stands in for Easy Save 2 (ES2), the save store the game keeps all its data in. This is a small
// working replacement: every key lives in one JSON file, "<Application.persistentDataPath>/es2.json",
// read once and written on every change, so a later run or scene load sees what an earlier one wrote.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// Saves and loads int, float, bool, Vector3 and lists of those, of Transforms and of components.
/// A Transform is kept as its local position, rotation and scale; a component as its public
/// fields of simple types. Loaded Transforms and components sit on new root objects named
/// "Easy Save 2 Loaded Component", which the caller replaces and destroys.
/// </summary>
public static class ES2
{
    const string LoadedName = "Easy Save 2 Loaded Component";

    static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
    };

    static string readPath;
    static JsonObject keys;

    static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "es2.json"); }
    }

    public static void Save<T>(T value, string key)
    {
        JsonObject all = ReadAll();
        all[key] = ToNode(value);
        WriteAll(all);
    }

    /// <summary>
    /// A missing key throws; callers check Exists first.
    /// </summary>
    public static T Load<T>(string key)
    {
        return (T)FromNode(Find(key), typeof(T));
    }

    public static List<T> LoadList<T>(string key)
    {
        List<T> list = new List<T>();
        foreach (JsonNode item in Find(key).AsArray())
        {
            list.Add((T)FromNode(item, typeof(T)));
        }
        return list;
    }

    public static bool Exists(string key)
    {
        return ReadAll().ContainsKey(key);
    }

    public static void Delete(string key)
    {
        JsonObject all = ReadAll();
        all.Remove(key);
        WriteAll(all);
    }

    /// <summary>
    /// The keys of the current save file, read once; every change is written through at once.
    /// </summary>
    static JsonObject ReadAll()
    {
        if (readPath != FilePath)
        {
            readPath = FilePath;
            keys = File.Exists(readPath) ? JsonNode.Parse(File.ReadAllText(readPath)).AsObject() : new JsonObject();
        }
        return keys;
    }

    static void WriteAll(JsonObject all)
    {
        File.WriteAllText(FilePath, all.ToJsonString());
    }

    static JsonNode Find(string key)
    {
        JsonNode node;
        if (!ReadAll().TryGetPropertyValue(key, out node))
        {
            throw new KeyNotFoundException("ES2: nothing saved under \"" + key + "\"");
        }
        return node;
    }

    static JsonNode ToNode(object value)
    {
        if (value is Vector3 v)
        {
            return new JsonObject { ["x"] = ToNode(v.x), ["y"] = ToNode(v.y), ["z"] = ToNode(v.z) };
        }
        if (value is Transform t)
        {
            Quaternion r = t.localRotation;
            return new JsonObject
            {
                ["localPosition"] = ToNode(t.localPosition),
                ["localRotation"] = new JsonObject { ["x"] = ToNode(r.x), ["y"] = ToNode(r.y), ["z"] = ToNode(r.z), ["w"] = ToNode(r.w) },
                ["localScale"] = ToNode(t.localScale)
            };
        }
        if (value is Component c)
        {
            JsonObject fields = new JsonObject();
            foreach (FieldInfo field in SimpleFields(c.GetType()))
            {
                fields[field.Name] = JsonSerializer.SerializeToNode(field.GetValue(c), field.FieldType, Options);
            }
            return fields;
        }
        if (value is IList items)
        {
            JsonArray array = new JsonArray();
            foreach (object item in items)
            {
                array.Add(ToNode(item));
            }
            return array;
        }
        return JsonSerializer.SerializeToNode(value, value.GetType(), Options);
    }

    static object FromNode(JsonNode node, Type type)
    {
        if (type == typeof(Vector3))
        {
            return ToVector3(node);
        }
        if (type == typeof(Transform))
        {
            JsonNode r = node["localRotation"];
            Transform t = new GameObject(LoadedName).transform;
            t.localPosition = ToVector3(node["localPosition"]);
            t.localRotation = new Quaternion(Number(r["x"]), Number(r["y"]), Number(r["z"]), Number(r["w"]));
            t.localScale = ToVector3(node["localScale"]);
            return t;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            Component c = new GameObject(LoadedName).AddComponent(type);
            foreach (KeyValuePair<string, JsonNode> pair in node.AsObject())
            {
                FieldInfo field = type.GetField(pair.Key);
                field.SetValue(c, pair.Value.Deserialize(field.FieldType, Options));
            }
            return c;
        }
        return node.Deserialize(type, Options);
    }

    // Public instance fields of primitive or string type; references to other objects are not kept.
    static IEnumerable<FieldInfo> SimpleFields(Type type)
    {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType.IsPrimitive || field.FieldType == typeof(string))
            {
                yield return field;
            }
        }
    }

    static Vector3 ToVector3(JsonNode node)
    {
        return new Vector3(Number(node["x"]), Number(node["y"]), Number(node["z"]));
    }

    static float Number(JsonNode node)
    {
        return node.Deserialize<float>(Options);
    }
}
