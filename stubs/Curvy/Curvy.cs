// Stand-in for Curvy splines: a Catmull-Rom spline through the control points (the spline's child
// transforms, in order). TF runs 0..1 with an equal share per segment; lengths come from a sampled table.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CurvyClamping
{
    Clamp
}

public class CurvySplineSegment : MonoBehaviour
{
    public Vector3 Position { get { return transform.position; } }
}

public class CurvySplineBase : MonoBehaviour
{
    const int Samples = 20;
    Vector3[] _points = new Vector3[0];
    float[] _lengths = { 0 };

    public List<CurvySplineSegment> ControlPoints
    {
        get
        {
            var list = new List<CurvySplineSegment>();
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                CurvySplineSegment segment = child.GetComponent<CurvySplineSegment>();
                list.Add(segment != null ? segment : child.AddComponent<CurvySplineSegment>());
            }
            return list;
        }
    }

    public bool IsInitialized { get { return transform.childCount > 0; } }

    public float Length { get { Refresh(); return _lengths[_lengths.Length - 1]; } }

    public Vector3 Interpolate(float tf)
    {
        Refresh();
        return Point(tf);
    }

    public float TFToDistance(float tf)
    {
        Refresh();
        float f = Math.Max(0, Math.Min(1, tf)) * (_lengths.Length - 1);
        int k = Math.Min((int)f, _lengths.Length - 2);
        if (k < 0) return 0;
        return _lengths[k] + (_lengths[k + 1] - _lengths[k]) * (f - k);
    }

    public float DistanceToTF(float distance)
    {
        Refresh();
        int last = _lengths.Length - 1;
        if (distance <= 0 || last == 0) return 0;
        if (distance >= _lengths[last]) return 1;
        int k = Array.BinarySearch(_lengths, distance);
        if (k >= 0) return (float)k / last;
        k = ~k - 1;
        return (k + (distance - _lengths[k]) / (_lengths[k + 1] - _lengths[k])) / last;
    }

    // Moves tf by a distance in world units along direction (1 or -1), held within the spline, and
    // returns the new position.
    public Vector3 MoveBy(ref float tf, ref int direction, float distance, CurvyClamping clamping)
    {
        // The clamping argument is ignored and direction is never changed, so a move past either
        // end simply stops at tf 0 or 1, as Curvy's Clamp mode does.
        float length = Length;
        float moved = distance * direction;
        if (length <= 0)
            tf = moved > 0 ? 1 : moved < 0 ? 0 : tf;
        else
            tf = DistanceToTF(TFToDistance(tf) + moved);
        return Point(tf);
    }

    void Refresh()
    {
        List<CurvySplineSegment> segments = ControlPoints;
        bool same = segments.Count == _points.Length;
        for (int i = 0; same && i < _points.Length; i++) same = segments[i].Position == _points[i];
        if (same) return;
        _points = segments.ConvertAll(s => s.Position).ToArray();
        int count = Math.Max(0, _points.Length - 1) * Samples;
        _lengths = new float[count + 1];
        for (int k = 1; k <= count; k++)
            _lengths[k] = _lengths[k - 1] + Vector3.Distance(Point((k - 1f) / count), Point((float)k / count));
    }

    Vector3 Point(float tf)
    {
        int n = _points.Length;
        if (n == 0) return transform.position;
        if (n == 1) return _points[0];
        float f = Math.Max(0, Math.Min(1, tf)) * (n - 1);
        int i = Math.Min((int)f, n - 2);
        float t = f - i;
        Vector3 p0 = _points[Math.Max(i - 1, 0)], p1 = _points[i], p2 = _points[i + 1], p3 = _points[Math.Min(i + 2, n - 1)];
        float t2 = t * t, t3 = t2 * t;
        return (p1 * 2 + (p2 - p0) * t + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * t2 + (p1 * 3 - p0 - p2 * 3 + p3) * t3) * 0.5f;
    }
}

public class CurvySpline : CurvySplineBase
{
    public static CurvySpline Create()
    {
        return new GameObject("Curvy Spline").AddComponent<CurvySpline>();
    }

    // Adds control points at these world positions, as child objects of the spline.
    public CurvySplineSegment[] Add(params Vector3[] controlPoints)
    {
        return Array.ConvertAll(controlPoints, p =>
        {
            var point = new GameObject("CP").AddComponent<CurvySplineSegment>();
            point.transform.parent = transform;
            point.transform.position = p;
            return point;
        });
    }
}
