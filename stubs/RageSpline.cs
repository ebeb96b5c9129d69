// Stand-in for the RageSpline plugin: a spline given by a list of points (relative to the object's position),
// interpolated linearly, with a constant outline width.
using System.Collections.Generic;
using UnityEngine;

public class RageSpline : MonoBehaviour
{
    public List<Vector3> points = new List<Vector3>();
    public float outlineWidth = 1f;

    public int GetPointCount() { return points.Count; }

    public Vector3 GetPosition(int index) { return points[index]; }

    /// <summary>Point at t (0 = first point, 1 = last), each segment taking an equal share of t.</summary>
    public Vector3 GetPosition(float t)
    {
        int i; float f;
        Segment(t, out i, out f);
        return points[i] + (points[i + 1] - points[i]) * f;
    }

    /// <summary>The segment's direction turned a quarter to the left in the xy plane.</summary>
    public Vector3 GetNormalInterpolated(float t)
    {
        int i; float f;
        Segment(t, out i, out f);
        Vector3 d = (points[i + 1] - points[i]).normalized;
        return new Vector3(-d.y, d.x, 0f);
    }

    public Vector3 GetNearestPositionWorldSpace(Vector3 position)
    {
        Vector3 local = position - transform.position, best = points[0];
        for (int i = 0; i + 1 < points.Count; i++)
        {
            Vector3 a = points[i], ab = points[i + 1] - points[i];
            float f = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(local - a, ab) / ab.sqrMagnitude) : 0f;
            Vector3 p = a + ab * f;
            if ((p - local).sqrMagnitude < (best - local).sqrMagnitude) best = p;
        }
        return best + transform.position;
    }

    public float GetOutlineWidth(float t) { return outlineWidth; }

    void Segment(float t, out int index, out float fraction)
    {
        float s = Mathf.Clamp01(t) * (points.Count - 1);
        index = Mathf.Min((int)s, points.Count - 2);
        fraction = s - index;
    }
}
