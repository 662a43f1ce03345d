// A plain stand-in for the Unity engine, not the engine: axis-aligned box physics and a straight-line navigation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public abstract class Collider : Component
{
    public bool isTrigger;

    internal abstract Vector3 Center { get; }
    internal abstract Vector3 Half { get; }

    internal bool Overlaps(Collider other) => Overlaps(other.Center, other.Half);

    internal bool Overlaps(Vector3 center, Vector3 half)
    {
        Vector3 d = Center - center, reach = Half + half;
        return MathF.Abs(d.x) < reach.x && MathF.Abs(d.y) < reach.y && MathF.Abs(d.z) < reach.z;
    }

    // The distance along the ray to where it enters this box, or infinity where it misses.
    internal float Enter(Ray ray)
    {
        Vector3 low = Center - Half, high = Center + Half;
        float near = 0, far = float.MaxValue;
        Slab(ray.origin.x, ray.direction.x, low.x, high.x, ref near, ref far);
        Slab(ray.origin.y, ray.direction.y, low.y, high.y, ref near, ref far);
        Slab(ray.origin.z, ray.direction.z, low.z, high.z, ref near, ref far);
        return near <= far ? near : float.PositiveInfinity;
    }

    static void Slab(float origin, float direction, float low, float high, ref float near, ref float far)
    {
        if (direction == 0)
        {
            far = origin < low || origin > high ? -1 : far;
            return;
        }
        float a = (low - origin) / direction, b = (high - origin) / direction;
        near = MathF.Max(near, MathF.Min(a, b));
        far = MathF.Min(far, MathF.Max(a, b));
    }
}

public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;

    internal override Vector3 Center => transform.position + center;
    internal override Vector3 Half => size / 2;
}

public class CharacterController : Collider
{
    public float radius = 0.5f, height = 2;

    internal override Vector3 Center => transform.position;
    internal override Vector3 Half => new Vector3(radius, height / 2, radius);

    // Moves axis by axis, holding back an axis that would run into a solid collider.
    public void Move(Vector3 motion)
    {
        // Unity's Move returns CollisionFlags and sweeps a capsule with slope and step limits;
        // this one returns nothing and treats the controller as a box.
        List<Collider> solids = Host.Components<Collider>().Where(c => c != this && !c.isTrigger).ToList();
        Slide(solids, new Vector3(motion.x, 0, 0));
        Slide(solids, new Vector3(0, motion.y, 0));
        Slide(solids, new Vector3(0, 0, motion.z));
    }

    void Slide(List<Collider> solids, Vector3 step)
    {
        solids = solids.Where(c => !c.Overlaps(this)).ToList();
        transform.position += step;
        if (solids.Any(c => c.Overlaps(this)))
        {
            transform.position -= step;
        }
    }
}

/// <summary>
/// Unity also has Force, Acceleration and VelocityChange.
/// </summary>
public enum ForceMode { Impulse }

public class Rigidbody : Component
{
    public bool isKinematic, useGravity = true;
    public Vector3 velocity;

    /// <summary>
    /// The mode is ignored and the force is added straight to velocity; Unity's Impulse divides it
    /// by the body's mass.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

    internal void Step()
    {
        if (!isKinematic)
        {
            velocity += Vector3.down * (useGravity ? 9.81f * Time.fixedDeltaTime : 0);
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }
}

public struct Ray
{
    public Vector3 origin;
    Vector3 dir;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        dir = direction.normalized;
    }

    public Vector3 direction { get => dir; set => dir = value.normalized; }
}

public struct RaycastHit
{
    public Vector3 point;
    public Collider collider;
    public float distance;
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
}

public static class Physics
{
    // The nearest collider on the mask's layers; one that holds the ray's origin is passed by.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = new RaycastHit { distance = maxDistance };
        bool hit = false;
        foreach (Collider c in Host.Components<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
        {
            float t = c.Enter(ray);
            if (!c.Overlaps(ray.origin, Vector3.one * 0.001f) && t <= hitInfo.distance)
            {
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, collider = c, distance = t };
                hit = true;
            }
        }
        return hit;
    }
}

public class NavMeshAgent : Component
{
    public Vector3 destination;
    public float speed = 3.5f;
    public bool updateRotation = true;
    bool going, stopped;

    public void SetDestination(Vector3 target)
    {
        destination = target;
        going = true;
    }

    public void Stop() => stopped = true;

    // Walks straight toward the destination over the ground, never into an obstacle.
    internal void Walk()
    {
        Vector3 at = transform.position;
        Vector3 next = Vector3.MoveTowards(at, new Vector3(destination.x, at.y, destination.z), speed * Time.deltaTime);
        if (going && !stopped && !Host.Components<NavMeshObstacle>().Any(o => o.Holds(next)))
        {
            transform.position = next;
        }
    }
}

public class NavMeshObstacle : Component
{
    public Vector3 center, size = Vector3.one;

    internal bool Holds(Vector3 point)
    {
        Vector3 d = point - transform.position - center;
        return MathF.Abs(d.x) < size.x / 2 && MathF.Abs(d.z) < size.z / 2;
    }
}
