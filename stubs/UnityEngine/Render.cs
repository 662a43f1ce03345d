// A plain stand-in for the Unity engine, not the engine: there is no screen and no speaker here, so cameras,
// renderers, lights, particles and sounds keep what they are given, and a sound that plays writes a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Camera : Component
{
    public static Camera main => Host.Components<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

    // The ray from the camera through a point of the screen, with a 60 degree field of view.
    public Ray ScreenPointToRay(Vector3 pos)
    {
        float tan = MathF.Tan(MathF.PI / 6);
        Vector3 look = new Vector3((pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pos.y / Screen.height * 2 - 1) * tan, 1);
        return new Ray(transform.position, Transform.Rotate(transform.eulerAngles, look));
    }
}

public class Texture : Object
{
}

public class Material
{
    Dictionary<string, object> values = new Dictionary<string, object>();

    T Get<T>(string key) => values.TryGetValue(key, out object value) ? (T)value : default;

    public void SetColor(string name, Color value) => values["color" + name] = value;
    public Color GetColor(string name) => Get<Color>("color" + name);
    public void SetTexture(string name, Texture value) => values["texture" + name] = value;
    public Texture GetTexture(string name) => Get<Texture>("texture" + name);
    public void SetTextureOffset(string name, Vector2 value) => values["offset" + name] = value;
    public Vector2 GetTextureOffset(string name) => Get<Vector2>("offset" + name);
}

public class Renderer : Component
{
    Material own;

    public Material material => own ??= new Material();
    public bool isPartOfStaticBatch { get; internal set; }
}

public static class StaticBatchingUtility
{
    // Marks the renderers of the static objects under root as part of a static batch.
    public static void Combine(GameObject staticBatchRoot)
    {
        foreach (Renderer r in staticBatchRoot.components.OfType<Renderer>().Where(r => staticBatchRoot.isStatic))
        {
            r.isPartOfStaticBatch = true;
        }
        staticBatchRoot.transform.kids.ForEach(k => Combine(k.gameObject));
    }
}

public class Light : Component
{
    public float intensity = 1;
}

public class Animator : Component
{
    public string state;

    public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
}

public class ParticleSystem : Component
{
    public float duration = 1;
    float start = -1;

    // Counted from the first time it is asked, which is the frame it appeared in.
    public bool isPlaying
    {
        get
        {
            start = start < 0 ? Time.time : start;
            return Time.time - start < duration;
        }
    }
}

// A blank placeholder: there is no sound art.
public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Component
{
    public AudioClip clip;
    public float volume = 1, minDistance = 1;
    float start = float.NegativeInfinity;

    public bool isPlaying => Time.time - start < clip.length;

    public void Play()
    {
        start = Time.time;
        Console.WriteLine("sound " + clip.name + " at " + transform.position);
    }
}
