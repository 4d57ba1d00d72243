// Stand-in for the Unity engine (UnityEngine): only the members this game calls, working plainly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Physics
{
    internal static readonly Vector3 defaultGravity = new Vector3(0, -9.81f, 0);
    public static Vector3 gravity = defaultGravity;

    /// <summary>
    /// Tests each collider's axis-aligned bounds, not its exact shape as Unity does, so box corners
    /// and rotated boxes can count as hits.
    /// </summary>
    public static Collider[] OverlapSphere(Vector3 position, float radius) =>
        Host.Scene().SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled && Near(c.bounds, position, radius)).ToArray();

    static bool Near(Bounds b, Vector3 p, float radius)
    {
        Vector3 min = b.min, max = b.max;
        var d = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z)) - p;
        return d.magnitude <= radius;
    }

    // Bodies move, then OnTriggerEnter goes to both sides of each pair that starts overlapping.
    internal static void Step(HashSet<(Collider, Collider)> pairs)
    {
        var cs = new List<(Collider c, Bounds b, bool body)>();
        foreach (var g in Host.Scene().ToList())
        {
            var rb = g.GetComponent<Rigidbody>();
            if (rb != null && !rb.isKinematic)
            {
                if (rb.useGravity) rb.velocity += gravity * Time.deltaTime;
                g.transform.position += rb.velocity * Time.deltaTime;
            }
            foreach (var c in g.comps.OfType<Collider>())
                if (c.enabled) cs.Add((c, c.bounds, rb != null));
        }
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < cs.Count; i++)
            for (int j = i + 1; j < cs.Count; j++)
            {
                var (a, ab, ar) = cs[i];
                var (b, bb, br) = cs[j];
                // Pairs with no trigger are skipped, so solid colliders pass through each other
                // here, unlike Unity.
                if (!(a.isTrigger || b.isTrigger) || !(ar || br) || ReferenceEquals(a.gameObject, b.gameObject) || !ab.Intersects(bb)) continue;
                now.Add((a, b));
                if (pairs.Contains((a, b))) continue;
                Send(a, b);
                Send(b, a);
            }
        pairs.Clear();
        pairs.UnionWith(now);
    }

    static void Send(Collider to, Collider other)
    {
        if (to.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
            foreach (var m in to.gameObject.comps.OfType<MonoBehaviour>().ToList()) Host.Send(m, "OnTriggerEnter", other);
    }
}

public struct Bounds
{
    public Vector3 center, extents;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
    public Vector3 min => center - extents;
    public Vector3 max => center + extents;
    public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
}

public abstract class Collider : Component
{
    public bool isTrigger, enabled = true;
    public abstract Bounds bounds { get; }
}

public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;

    public override Bounds bounds
    {
        get
        {
            Vector3 min = transform.TransformPoint(center), max = min;
            for (int i = 0; i < 8; i++)
            {
                var p = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }
}

public class SphereCollider : Collider
{
    public Vector3 center;
    public float radius = 0.5f;

    public override Bounds bounds
    {
        get
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r);
        }
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool useGravity = true, isKinematic;

    // A force over one frame on a mass of 1, falling off linearly to zero at the radius; the push seems
    // to come from upwardsModifier below the centre.
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
    {
        var pos = transform.position;
        float dist = Vector3.Distance(pos, explosionPosition);
        if (explosionRadius > 0 && dist > explosionRadius) return;
        var dir = (pos - explosionPosition + new Vector3(0, upwardsModifier, 0)).normalized;
        velocity += dir * explosionForce * (explosionRadius > 0 ? 1 - dist / explosionRadius : 1) * Time.deltaTime;
    }
}
