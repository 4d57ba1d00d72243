// Stand-in for the Unity engine (UnityEngine): only the members this game calls, working plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    public static ScriptableObject CreateInstance(Type type)
    {
        var o = (ScriptableObject)Activator.CreateInstance(type, true);
        Host.Init(o);
        return o;
    }
}

public static class Resources
{
    public static T Load<T>(string path) where T : Object => Load(path) as T;

    public static Object Load(string path)
    {
        if (Host.prefabs.TryGetValue(path, out var prefab)) return prefab;
        if (Host.assets.TryGetValue(path, out var asset)) return asset;
        var file = Path.Combine(Host.ResourcesDir, path + ".json");
        // Assets come from loose JSON files under ResourcesDir and are cached by path, whereas
        // Unity loads serialized assets packed into the build's Resources folders.
        return File.Exists(file) ? Host.assets[path] = ReadAsset(file, Path.GetFileName(path)) : null;
    }

    // {"$type": "ClassName", "field": value, ...}: numbers, strings, bools, enums by name or number,
    // arrays or lists, and [Serializable] objects by field name.
    static Object ReadAsset(string file, string name)
    {
        using var doc = JsonDocument.Parse(File.ReadAllText(file));
        var typeName = doc.RootElement.GetProperty("$type").GetString();
        var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
            ?? typeof(Object).Assembly.GetTypes().First(t => t.Name == typeName);
        var o = ScriptableObject.CreateInstance(type);
        o.name = name;
        Fill(o, doc.RootElement);
        return o;
    }

    static void Fill(object o, JsonElement e)
    {
        foreach (var p in e.EnumerateObject())
        {
            if (p.Name == "$type") continue;
            var f = Host.Fields(o.GetType()).FirstOrDefault(x => x.Name == p.Name)
                ?? throw new Exception(o.GetType().Name + " has no field " + p.Name);
            f.SetValue(o, Read(p.Value, f.FieldType));
        }
    }

    static object Read(JsonElement e, Type t)
    {
        if (e.ValueKind == JsonValueKind.Null) return null;
        if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
        if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
        if (t == typeof(bool)) return e.GetBoolean();
        if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
        bool isList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        if (t.IsArray || isList)
        {
            var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            var items = e.EnumerateArray().Select(x => Read(x, et)).ToArray();
            IList list = t.IsArray ? Array.CreateInstance(et, items.Length) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Length; i++)
                if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
            return list;
        }
        var o = Activator.CreateInstance(t, true);
        Fill(o, e);
        return o;
    }
}

// Saved as a flat JSON object: ints as whole numbers, floats always with a point, strings.
public static class PlayerPrefs
{
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);

    /// <summary>
    /// Every SetInt or SetFloat rewrites the whole file at once, whereas Unity keeps changes in
    /// memory until Save is called or the application quits.
    /// </summary>
    static void Set(string key, object value) { values[key] = value; Save(); }

    public static void Save()
    {
        if (Host.PrefsFile == null) return;
        var json = new StringBuilder("{");
        foreach (var (k, v) in values)
        {
            var s = v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : JsonSerializer.Serialize(v);
            if (v is float && s.IndexOfAny(new[] { '.', 'E' }) < 0) s += ".0";
            json.Append(json.Length > 1 ? ",\n" : "\n").Append(JsonSerializer.Serialize(k)).Append(": ").Append(s);
        }
        File.WriteAllText(Host.PrefsFile, json.Append("\n}\n").ToString());
    }

    internal static void Load()
    {
        values.Clear();
        if (Host.PrefsFile == null || !File.Exists(Host.PrefsFile)) return;
        using var doc = JsonDocument.Parse(File.ReadAllText(Host.PrefsFile));
        foreach (var p in doc.RootElement.EnumerateObject())
            values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                : p.Value.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) >= 0 ? p.Value.GetSingle() : (object)p.Value.GetInt32();
    }
}

public class Material : Object
{
    readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
    readonly Dictionary<string, float> floats = new Dictionary<string, float>();
    public Color GetColor(string name) => colors.GetValueOrDefault(name);
    public void SetColor(string name, Color value) => colors[name] = value;
    public float GetFloat(string name) => floats.GetValueOrDefault(name);
    public void SetFloat(string name, float value) => floats[name] = value;
}

public class Camera : Behaviour
{
    public float fieldOfView = 60;
}

public class AudioClip : Object
{
    public float length { get; private set; }

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip { name = name, length = (float)lengthSamples / frequency };
}

public class AudioSource : Behaviour
{
    public float volume = 1;
    double end = -1;

    public bool isPlaying => Time.Now < end;
    /// <summary>
    /// Only an end time is recorded: no sound plays and volume has no effect, so isPlaying is true
    /// until the longest clip started so far would have finished.
    /// </summary>
    public void PlayOneShot(AudioClip clip) { if (clip) end = Math.Max(end, Time.Now + clip.length); }
}

public class ParticleSystem : Component
{
    public float duration = 1;
    double end = -1;

    public bool isPlaying => Time.Now < end;
    public void Play() => end = Time.Now + duration;
    /// <summary>
    /// The withChildren argument is ignored, and this turns false once duration has passed since
    /// Play, whereas Unity keeps a system alive while emitted particles remain.
    /// </summary>
    public bool IsAlive(bool withChildren = true) => isPlaying;
}
