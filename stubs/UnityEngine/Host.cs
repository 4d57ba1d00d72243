// Stand-in for the Unity engine (UnityEngine): the host side that Unity's player loop would be (for player/ and tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public static class Host
{
    internal static readonly List<GameObject> gos = new List<GameObject>();
    internal static readonly List<Coroutine> cos = new List<Coroutine>();
    internal static readonly List<Object> doomed = new List<Object>();
    internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
    static readonly HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
    static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
    const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static bool loading, tap;
    static string prefsFile;

    public static string PrefsFile { get => prefsFile; set { prefsFile = value; PlayerPrefs.Load(); } }
    public static string ResourcesDir = Path.Combine(AppContext.BaseDirectory, "Resources");

    public static void Reset()
    {
        foreach (var g in gos.Concat(prefabs.Values).ToList()) Kill(g);
        gos.Clear();
        prefabs.Clear();
        assets.Clear();
        cos.Clear();
        doomed.Clear();
        pairs.Clear();
        tap = Input.tap = loading = false;
        Time.frameCount = 0;
        Physics.gravity = Physics.defaultGravity;
    }

    public static void LoadScene(Action build)
    {
        loading = true;
        try { build(); }
        finally { loading = false; }
        foreach (var m in Behaviours()) Wake(m);
    }

    public static void RegisterPrefab(string path, GameObject prefab)
    {
        foreach (var t in prefab.transform.Tree()) t.gameObject.asset = true;
        gos.RemoveAll(g => g.asset);
        prefabs[path] = prefab;
    }

    public static void Tap() => tap = true;

    public static void Run(float seconds)
    {
        for (int i = Math.Max(1, (int)Math.Ceiling(seconds * 60.0 - 1e-3)); i > 0; i--) Frame();
    }

    public static void Frame()
    {
        Time.frameCount++;
        Input.tap = tap;
        tap = false;
        var ms = Behaviours();
        static bool On(MonoBehaviour m) => m && m.enabled && m.gameObject.activeInHierarchy;
        foreach (var m in ms)
            if (On(m) && !m.started) { m.started = true; Send(m, "Start"); }
        foreach (var m in ms)
            if (On(m) && m.started) Send(m, "Update");
        foreach (var c in cos.ToList())
        {
            if (!c.m || !c.m.gameObject.activeInHierarchy) c.done = true;
            else if (!c.done && c.frame <= Time.frameCount && c.at <= Time.Now + 1e-6) Step(c);
        }
        cos.RemoveAll(c => c.done);
        // Physics steps once per frame, after Update and the coroutines, whereas Unity runs
        // physics in fixed steps before Update.
        Physics.Step(pairs);
        while (doomed.Count > 0)
        {
            var d = doomed.ToList();
            doomed.Clear();
            d.ForEach(Kill);
        }
        gos.RemoveAll(g => g.dead);
        Input.tap = false;
    }

    internal static IEnumerable<GameObject> Scene() => gos.Where(g => g.activeInHierarchy);
    static List<MonoBehaviour> Behaviours() => gos.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();

    static void Kill(Object o)
    {
        o.dead = true;
        if (o is GameObject g)
        {
            foreach (var t in g.transform.Tree().ToList())
            {
                t.gameObject.dead = true;
                t.gameObject.comps.ForEach(c => c.dead = true);
            }
            g.transform.p?.kids.Remove(g.transform);
        }
        else if (o is Component c && !(c is Transform)) c.gameObject.comps.Remove(c);
    }

    // Awake once, when the object is first active in the scene.
    internal static void Wake(MonoBehaviour m)
    {
        if (loading || m.gameObject.asset || !m.gameObject.activeInHierarchy || m.awoken) return;
        m.awoken = true;
        Send(m, "Awake");
    }

    internal static void Wake(GameObject g)
    {
        foreach (var m in g.transform.Tree().Where(t => t.gameObject.activeInHierarchy)
            .SelectMany(t => t.gameObject.comps.OfType<MonoBehaviour>()).ToList()) Wake(m);
    }

    // Unity catches and logs what a message or a coroutine throws; the frame goes on.
    internal static void Send(MonoBehaviour m, string name, object arg = null)
    {
        var type = m.GetType();
        if (!messages.TryGetValue((type, name), out var mi))
        {
            for (var t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType) mi = t.GetMethod(name, All);
            messages[(type, name)] = mi;
        }
        try { mi?.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    internal static void Step(Coroutine c)
    {
        try { c.done = !c.e.MoveNext(); }
        catch (Exception e) { c.done = true; Debug.LogException(e); }
        c.frame = Time.frameCount + 1;
        c.at = c.e.Current is WaitForSeconds w ? Time.Now + w.seconds : 0;
    }

    internal static FieldInfo[] Fields(Type type)
    {
        if (!fields.TryGetValue(type, out var fs))
        {
            var list = new List<FieldInfo>();
            for (var t = type; t != null; t = t.BaseType) list.AddRange(t.GetFields(All));
            fields[type] = fs = list.ToArray();
        }
        return fs;
    }

    // Like Unity's serializer: null serialized lists, arrays and strings start empty.
    internal static void Init(object o)
    {
        foreach (var f in Fields(o.GetType()))
        {
            // A null field of a [Serializable] class type stays null here, whereas Unity's
            // serializer fills such fields with a new instance.
            if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(o) != null) continue;
            var t = f.FieldType;
            if (t == typeof(string)) f.SetValue(o, "");
            else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
        }
    }

    // Deep copy of a GameObject hierarchy; references into it are remapped, lists and arrays are new.
    internal static Object Clone(Object original)
    {
        var root = original as GameObject ?? ((Component)original).gameObject;
        var map = new Dictionary<object, object>();
        var made = new List<GameObject>();
        foreach (var t in root.transform.Tree())
        {
            var g = (GameObject)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
            map[t.gameObject] = g;
            made.Add(g);
            foreach (var c in t.gameObject.comps) map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
        }
        foreach (var (from, to) in map)
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        var copy = (GameObject)map[root];
        copy.transform.p = null;
        copy.name += "(Clone)";
        foreach (var g in made)
        {
            g.asset = false;
            gos.Add(g);
            foreach (var m in g.comps.OfType<MonoBehaviour>()) m.awoken = m.started = false;
        }
        foreach (var m in made.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList()) Wake(m);
        return (Object)map[original];
    }

    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
        if (v is Array a)
        {
            var b = (Array)a.Clone();
            for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
            return b;
        }
        if (v is IList l && v.GetType().IsGenericType)
        {
            var n = (IList)Activator.CreateInstance(v.GetType());
            foreach (var x in l) n.Add(Remap(x, map));
            return n;
        }
        // Nested objects other than Unity objects, lists and arrays are shared between the
        // original and the copy, whereas Unity's serializer gives the copy its own instances of
        // [Serializable] objects.
        return v;
    }
}
