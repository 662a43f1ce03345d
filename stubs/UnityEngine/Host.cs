// A plain stand-in for the Unity engine, not the engine: the frame loop, input, time, the application and its saved prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

// The host's side, which the scripts never use: a program or a test runs the scene through it.
public static class Host
{
    internal static List<GameObject> scene = new List<GameObject>();
    internal static List<(MonoBehaviour target, string method, float due, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
    static List<(Object target, float due)> doomed = new List<(Object, float)>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    public static int Count => scene.Count;
    public static bool Quit => Application.quit;

    public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
    public static void Press(KeyCode key) => Input.keys.Add(key);
    public static void Hold(int button) => Input.down.Add(button);
    public static void Release(int button) => Input.up.Add(button);

    // Keeps a prefab out of the scene: it gets no calls and no physics, is not found, and is only cloned.
    public static void Prefab(GameObject prefab)
    {
        prefab.prefab = true;
        Drop(prefab);
    }

    public static void Unload()
    {
        foreach (GameObject g in scene.Where(g => g.transform.p == null && !g.keep).ToList())
        {
            Kill(g);
        }
    }

    /// <summary>
    /// Each frame runs exactly one FixedUpdate and then one Update, unlike Unity, which runs
    /// FixedUpdate at its own fixed rate, zero or more times per frame. Awake also waits for the
    /// next frame here, where Unity calls it as the object is created.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            List<MonoBehaviour> fresh = Components<MonoBehaviour>().Where(b => !b.started).ToList();
            foreach (MonoBehaviour b in fresh.Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (MonoBehaviour b in fresh)
            {
                b.started = true;
                b.Send("Start");
            }
            Call("FixedUpdate");
            Step();
            Call("Update");
            foreach (NavMeshAgent agent in Components<NavMeshAgent>())
            {
                agent.Walk();
            }
            foreach (var c in invokes.Where(c => c.due <= Time.time + 0.001f).OrderBy(c => c.due).ToList())
            {
                if (invokes.Remove(c) && c.target)
                {
                    if (c.rate > 0)
                    {
                        invokes.Add((c.target, c.method, c.due + c.rate, c.rate));
                    }
                    c.target.Send(c.method);
                }
            }
            foreach (var d in doomed.Where(d => d.due <= Time.time + 0.001f).ToList())
            {
                doomed.Remove(d);
                Kill(d.target);
            }
            Input.keys.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Time.time += Time.deltaTime;
        }
    }

    internal static List<T> Components<T>() where T : Component
    {
        return scene.Where(g => g.Live).SelectMany(g => g.components.OfType<T>()).Where(c => c).ToList();
    }

    static void Call(string method)
    {
        foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => b.started))
        {
            b.Send(method);
        }
    }

    static void Step()
    {
        foreach (Rigidbody body in Components<Rigidbody>())
        {
            body.Step();
        }
        List<Collider> colliders = Components<Collider>();
        HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
        foreach (Collider a in colliders)
        {
            foreach (Collider b in colliders)
            {
                // Trigger messages are sent to both colliders of any overlapping pair where at
                // least one is a trigger. No Rigidbody is needed here, unlike Unity, which sends
                // them only when one of the pair has a Rigidbody or CharacterController.
                if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.Overlaps(b))
                {
                    now.Add((a, b));
                }
            }
        }
        foreach (var (a, b) in now.Except(touching).ToList())
        {
            Tell(a, "OnTriggerEnter", b);
        }
        foreach (var (a, b) in touching.Except(now).Where(t => t.Item1 && t.Item2).ToList())
        {
            Tell(a, "OnTriggerExit", b);
        }
        touching = now;
    }

    static void Tell(Collider to, string method, Collider other)
    {
        foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
        {
            b.Send(method, other);
        }
    }

    internal static void Destroy(Object target, float delay)
    {
        if (target)
        {
            doomed.Add((target, Time.time + delay));
        }
    }

    static void Kill(Object target)
    {
        if (target is Component c)
        {
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            return;
        }
        GameObject g = (GameObject)target;
        foreach (Transform kid in g.transform.kids.ToList())
        {
            Kill(kid.gameObject);
        }
        g.transform.SetParent(null);
        g.destroyed = true;
        g.components.ForEach(k => k.destroyed = true);
        scene.Remove(g);
    }

    static void Drop(GameObject g)
    {
        scene.Remove(g);
        g.transform.kids.ForEach(k => Drop(k.gameObject));
    }

    internal static GameObject Clone(GameObject original, Transform parent)
    {
        GameObject g = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
        g.transform.SetParent(parent);
        g.transform.localPosition = original.transform.localPosition;
        g.transform.localEulerAngles = original.transform.localEulerAngles;
        foreach (Component c in original.components.Where(c => !(c is Transform)))
        {
            Component copy = c.Copy();
            copy.gameObject = g;
            g.components.Add(copy);
        }
        original.transform.kids.ForEach(k => Clone(k.gameObject, g.transform));
        return g;
    }
}

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// Fixed at 0.02, unlike Unity's deltaTime, which measures the last frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
}

public enum KeyCode { Alpha1, Alpha2, Alpha3, Escape }

public static class Input
{
    internal static Dictionary<string, float> axes = new Dictionary<string, float>();
    internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
    internal static HashSet<int> down = new HashSet<int>(), up = new HashSet<int>();

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    public static bool GetMouseButtonDown(int button) => down.Contains(button);
    public static bool GetMouseButtonUp(int button) => up.Contains(button);
}

public static class Application
{
    internal static bool quit;

    public static void Quit() => quit = true;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static bool visible = true;
    public static CursorLockMode lockState;
}

public static class Screen
{
    /// <summary>
    /// Fixed sizes, unlike Unity, which reports the actual screen size.
    /// </summary>
    public static int width => 800;
    public static int height => 600;
}

// Kept in a plain text file beside the program, one key=value a line, so that it outlasts the run.
public static class PlayerPrefs
{
    static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
    static Dictionary<string, string> prefs;

    static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
        ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
        : new Dictionary<string, string>();

    public static bool HasKey(string key) => Prefs.ContainsKey(key);
    public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : "";

    public static void SetString(string key, string value)
    {
        Prefs[key] = value;
        Save();
    }

    public static void DeleteAll()
    {
        Prefs.Clear();
        Save();
    }

    static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
}

public static class Debug
{
    /// <summary>
    /// Draws nothing, unlike Unity, which shows the ray in the Scene view.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
    }
}

public static class Gizmos
{
    public static Color color;

    public static void DrawSphere(Vector3 center, float radius)
    {
    }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}
