// Stand-in for the Unity engine (UnityEngine): only the members this game calls, working plainly.
#pragma warning disable CS0660, CS0661
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool dead;
    string _name;
    public virtual string name { get => _name; set => _name = value; }

    static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.dead;
    public static implicit operator bool(Object o) => Alive(o);
    public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static Object Instantiate(Object original) => Host.Clone(original);
    public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original);
    public static void Destroy(Object obj) { if (obj) Host.doomed.Add(obj); }
    public static Object FindObjectOfType(Type type) => Host.Scene().SelectMany(g => g.comps).FirstOrDefault(type.IsInstanceOfType);
}

public sealed class GameObject : Object
{
    internal List<Component> comps = new List<Component>();
    internal bool asset;
    bool active = true;
    public string tag = "Untagged";
    public Transform transform { get; private set; }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
        transform.gameObject = this;
        comps.Add(transform);
        Host.gos.Add(this);
        foreach (var t in components)
            if (t != typeof(RectTransform)) AddComponent(t);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.p is null || transform.p.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (value == active) return;
        active = value;
        if (value) Host.Wake(this);
        else Host.cos.ForEach(c => c.done |= !c.m.gameObject.activeInHierarchy);
    }

    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
    /// <summary>
    /// Components on inactive children are included here, unlike Unity, whose
    /// GetComponentsInChildren without includeInactive skips inactive objects.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.comps.OfType<T>()).ToArray();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        var c = (Component)Activator.CreateInstance(type);
        Host.Init(c);
        c.gameObject = this;
        comps.Add(c);
        if (c is MonoBehaviour m) Host.Wake(m);
        return c;
    }

    public static GameObject Find(string name) => Host.Scene().FirstOrDefault(g => g.name == name);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
    /// <summary>
    /// This is a plain field, so toggling it never calls OnEnable or OnDisable as Unity does; the
    /// host only checks it before Start and Update.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var c = new Coroutine { e = routine, m = this };
        Host.cos.Add(c);
        Host.Step(c);
        return c;
    }

    public void StopCoroutine(Coroutine routine) => routine.done = true;
}

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal IEnumerator e;
    internal MonoBehaviour m;
    internal int frame;
    internal double at;
    internal bool done;
    internal Coroutine() { }
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal double seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute { }
public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class CreateAssetMenuAttribute : Attribute { public string fileName; }

public enum LogType { Error, Assert, Warning, Log, Exception }
public delegate void LogCallback(string condition, string stackTrace, LogType type);
public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

public static class Application
{
    public static RuntimePlatform platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
        : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
    public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    /// <summary>
    /// This is a fixed value, whereas Unity returns the bundle identifier set in the player
    /// settings.
    /// </summary>
    public static string identifier => "com.example.game";
    public static event LogCallback logMessageReceived;

    internal static void Log(string message, string stackTrace, LogType type)
    {
        Console.WriteLine(type == LogType.Log ? message : type + ": " + message + (stackTrace == "" ? "" : "\n" + stackTrace));
        logMessageReceived?.Invoke(message, stackTrace, type);
    }
}

public static class Debug
{
    static string Text(object message) => message?.ToString() ?? "Null";
    public static void Log(object message) => Application.Log(Text(message), "", LogType.Log);
    public static void LogWarning(object message) => Application.Log(Text(message), "", LogType.Warning);
    public static void LogError(object message) => Application.Log(Text(message), "", LogType.Error);
    internal static void LogException(System.Exception e) => Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
}

public static class Time
{
    public static int frameCount { get; internal set; }
    /// <summary>
    /// This is always one sixtieth of a second, because the host advances exactly one sixtieth per
    /// frame; in Unity it is the measured frame time.
    /// </summary>
    public static float deltaTime => 1f / 60;
    internal static double Now => frameCount / 60.0;
    public static float time => (float)Now;
    /// <summary>
    /// This is the simulated frame clock rather than wall-clock time as in Unity, so it stands
    /// still between calls to Frame.
    /// </summary>
    public static float realtimeSinceStartup => time;
}

public static class Input
{
    internal static bool tap;
    public static bool GetMouseButtonDown(int button) => button == 0 && tap;
}

public static class Screen
{
    public static int width = 1125, height = 2436;
}
