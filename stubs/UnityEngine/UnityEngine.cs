// Stand-in for the Unity engine, a host that is not rebuilt: only what the game's scripts, the NGUI
// replacement and the start in example/ call. Scenes in build order, a player loop of fixed frames
// (Awake, Start, Update, coroutines, scene loads at the end of a frame) and PlayerPrefs kept for the run.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

/// <summary>The host's side: the scenes in build order, the current scene's objects and the frames.</summary>
public static class Player
{
    public static readonly List<(string name, Action build)> scenes = new();
    public static readonly List<GameObject> objects = new();
    static readonly List<(IEnumerator routine, int wake)> routines = new();
    internal static int level, pending = -1, frame;

    /// <summary>Ends every object of the current scene with its coroutines and lays out scene index.</summary>
    public static void Load(int index)
    {
        pending = -1;
        objects.Clear();
        routines.Clear();
        level = index;
        scenes[index].build();
    }

    public static void Run(float seconds)
    {
        for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
        {
            frame++;
            foreach (var c in Live().Where(c => !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            foreach (var c in Live().Where(c => c.started))
                Call(c, "Update");
            var due = routines.FindAll(r => r.wake <= frame);
            routines.RemoveAll(r => r.wake <= frame);
            foreach (var r in due)
                Step(r.routine);
            if (pending >= 0)
                Load(pending);
        }
    }

    static List<MonoBehaviour> Live() =>
        objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

    /// <summary>Runs a routine up to its next yield; a WaitForSeconds resumes it after that much game time.</summary>
    internal static void Step(IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((routine, frame + (routine.Current is WaitForSeconds w ? (int)Math.Ceiling(w.seconds / Time.deltaTime) : 1)));
    }

    /// <summary>Calls a message such as Awake, Start or Update, private or inherited, if the component has it.</summary>
    internal static void Call(object component, string message)
    {
        for (var t = component.GetType(); t != null; t = t.BaseType)
            if (t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is MethodInfo m)
            {
                m.Invoke(component, null);
                return;
            }
    }
}

public class GameObject
{
    public string name;
    public bool activeSelf = true;
    public Vector3 localPosition;
    public readonly GameObject parent;
    public readonly List<GameObject> children = new();
    public readonly List<Component> components = new();
    readonly bool inScene;

    /// <summary>An object of the current scene, or with prefab set one that is not found, awoken or started.</summary>
    public GameObject(string name, GameObject parent = null, bool prefab = false)
    {
        this.name = name;
        this.parent = parent;
        inScene = parent?.inScene ?? !prefab;
        parent?.children.Add(this);
        if (inScene)
            Player.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        if (inScene)
            Player.Call(c, "Awake");
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => Player.objects.Find(o => o.name == name);

    /// <summary>Copies original with its children and components under parent; fields that point into
    /// the original point into the copy.</summary>
    public static GameObject Instantiate(GameObject original, GameObject parent)
    {
        var copies = new Dictionary<object, object>();
        var copy = Copy(original, parent, copies);
        var components = copies.Values.OfType<Component>().ToList();
        foreach (var c in components)
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(c) is object v && copies.TryGetValue(v, out var mapped))
                    f.SetValue(c, mapped);
        if (copy.inScene)
            components.ForEach(c => Player.Call(c, "Awake"));
        return copy;
    }

    static GameObject Copy(GameObject original, GameObject parent, Dictionary<object, object> copies)
    {
        var copy = new GameObject(original.name, parent) { activeSelf = original.activeSelf };
        copies[original] = copy;
        foreach (var c in original.components)
        {
            var cc = c.Clone();
            cc.gameObject = copy;
            copy.components.Add(cc);
            copies[c] = cc;
        }
        original.children.ForEach(child => Copy(child, copy, copies));
        return copy;
    }
}

public class Component
{
    public GameObject gameObject;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Clone() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component
{
    internal bool started;

    public static void print(object message) => Console.WriteLine(message);

    public void StartCoroutine(IEnumerator routine) => Player.Step(routine);
}

public class WaitForSeconds
{
    public readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time
{
    /// <summary>A power of two, so game time adds up exactly.</summary>
    public const float deltaTime = 1 / 64f;
}

public static class Application
{
    public static int loadedLevel => Player.level;
    public static string loadedLevelName => Player.scenes[Player.level].name;

    public static void LoadLevel(int index) => Player.pending = index;

    public static void LoadLevel(string name) => LoadLevel(Player.scenes.FindIndex(s => s.name == name));
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new();

    public static int GetInt(string key) => ints.GetValueOrDefault(key);

    public static void SetInt(string key, int value) => ints[key] = value;

    public static bool HasKey(string key) => ints.ContainsKey(key);

    public static void DeleteAll() => ints.Clear();
}

public static class Random
{
    static System.Random random = new();

    public static void InitState(int seed) => random = new System.Random(seed);

    /// <summary>From min up to, not including, max.</summary>
    public static int Range(int min, int max) => random.Next(min, max);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
        (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public static Color white => new(1, 1, 1);
    public static Color grey => new(0.5f, 0.5f, 0.5f);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        (this.x, this.y, this.z) = (x, y, z);
    }

    public override string ToString() => $"({x}, {y}, {z})";
}

public class Sprite
{
    public string name;
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class AudioSource : Component
{
    public bool mute;
}
