// Stand-in for the Unity engine (UnityEngine): only the members this game calls, working plainly.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    Vector3 lp, ls = Vector3.one;
    Quaternion lr = Quaternion.identity;
    internal Transform p;
    internal List<Transform> kids = new List<Transform>();

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 position { get => p is null ? lp : p.TransformPoint(lp); set => lp = p is null ? value : p.InverseTransformPoint(value); }
    public Quaternion rotation { get => p is null ? lr : p.rotation * lr; set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);
    public Vector3 forward => rotation * Vector3.forward;
    public Transform parent => p;
    public int childCount => kids.Count;
    public Transform GetChild(int index) => kids[index];
    /// <summary>
    /// Matches direct children by name only, so a slash path, which Unity's Find follows, finds
    /// nothing here.
    /// </summary>
    public Transform Find(string name) => kids.Find(k => k.name == name);

    public void SetParent(Transform parent) => SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        p?.kids.Remove(this);
        p = parent;
        p?.kids.Add(this);
        if (!worldPositionStays) return;
        position = pos;
        rotation = rot;
        ls = p is null ? scale : Vector3.Divide(scale, p.lossyScale);
    }

    public Vector3 TransformPoint(Vector3 point)
    {
        point = lp + lr * Vector3.Scale(ls, point);
        return p is null ? point : p.TransformPoint(point);
    }

    internal Vector3 InverseTransformPoint(Vector3 point)
    {
        if (!(p is null)) point = p.InverseTransformPoint(point);
        return Vector3.Divide(Quaternion.Inverse(lr) * (point - lp), ls);
    }

    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

    internal IEnumerable<Transform> Tree()
    {
        yield return this;
        foreach (var k in kids)
            foreach (var t in k.Tree()) yield return t;
    }
}

public class RectTransform : Transform { }
