// A plain stand-in for the Unity engine, not the engine: objects, components, transforms and behaviours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }
    internal bool destroyed;

    public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => base.GetHashCode();

    public static void Destroy(Object obj, float t = 0) => Host.Destroy(obj, t);

    public static void DontDestroyOnLoad(GameObject target) => target.keep = true;

    /// <summary>
    /// The clone's Awake and Start wait for the next Frames call, unlike Unity, where Awake runs
    /// inside Instantiate.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = Host.Clone(original, null);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool isStatic;
    public readonly Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool keep, prefab, active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.scene.Add(this);
    }

    public bool activeSelf => active;

    public void SetActive(bool value) => active = value;

    internal bool Live => active && !prefab && !destroyed && (transform.p == null || transform.p.gameObject.Live);

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault(c => c);

    public static GameObject Find(string name) => Host.scene.FirstOrDefault(g => g.Live && g.name == name);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    /// <summary>
    /// A shallow copy: the clone's fields still point at the original's objects. Unity's
    /// Instantiate instead remaps references within the copied hierarchy to the new copies.
    /// </summary>
    internal Component Copy() => (Component)MemberwiseClone();
}

// Rotation is kept as Euler angles (pitch x, then yaw y), enough for the scripts' turns.
public class Transform : Component
{
    public Vector3 localPosition, localEulerAngles;
    internal Transform p;
    internal List<Transform> kids = new List<Transform>();

    public Transform parent
    {
        get => p;
        set
        {
            Vector3 world = position, angles = eulerAngles;
            SetParent(value);
            position = world;
            eulerAngles = angles;
        }
    }

    internal void SetParent(Transform value)
    {
        p?.kids.Remove(this);
        p = value;
        p?.kids.Add(this);
    }

    public Vector3 position
    {
        // Only x and y angles are applied, and there is no scale, unlike Unity, which uses the
        // full rotation and the parents' scale.
        get => p == null ? localPosition : p.position + Rotate(p.eulerAngles, localPosition);
        set => localPosition = p == null ? value : RotX(RotY(value - p.position, -p.eulerAngles.y * D), -p.eulerAngles.x * D);
    }

    public Vector3 eulerAngles
    {
        get => p == null ? localEulerAngles : p.eulerAngles + localEulerAngles;
        set => localEulerAngles = p == null ? value : value - p.eulerAngles;
    }

    public Quaternion rotation
    {
        get => new Quaternion { euler = eulerAngles };
        set => eulerAngles = value.euler;
    }

    public Vector3 forward
    {
        get => Rotate(eulerAngles, new Vector3(0, 0, 1));
        set => eulerAngles = new Vector3(-MathF.Atan2(value.y, new Vector3(value.x, 0, value.z).magnitude), MathF.Atan2(value.x, value.z), 0) / D;
    }

    public Vector3 right => Rotate(eulerAngles, new Vector3(1, 0, 0));

    public Transform Find(string childName) => kids.FirstOrDefault(k => k.name == childName);

    const float D = MathF.PI / 180;

    internal static Vector3 Rotate(Vector3 angles, Vector3 v) => RotY(RotX(v, angles.x * D), angles.y * D);

    static Vector3 RotX(Vector3 v, float a) => new Vector3(v.x, v.y * MathF.Cos(a) - v.z * MathF.Sin(a), v.y * MathF.Sin(a) + v.z * MathF.Cos(a));

    static Vector3 RotY(Vector3 v, float a) => new Vector3(v.x * MathF.Cos(a) + v.z * MathF.Sin(a), v.y, v.z * MathF.Cos(a) - v.x * MathF.Sin(a));
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add((this, methodName, Time.time + time, repeatRate));

    public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(c => c.target == this && c.method == methodName);

    internal void Send(string methodName, params object[] args)
    {
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}
