/*
 * Wraps a list of 3D points. Shifting and transforming each build a new list and a new sequence
 * and leave the original untouched, while GetPoints hands out the stored list itself.
 */
using System.Collections.Generic;

internal struct PointSequence
{
    private List<Vector3D2> points;

    internal PointSequence(List<Vector3D2> points)
    {
        this.points = points;
    }

    internal List<Vector3D2> GetPoints()
    {
        return this.points;
    }

    internal PointSequence AccumulateDeltas(Vector3D2 offset)
    {
        List<Vector3D2> shifted = new List<Vector3D2>();
        foreach (var point in this.points)
        {
            // The same offset is added to every point.
            shifted.Add(point + offset);
        }
        return new PointSequence(shifted);
    }

    internal PointSequence TransformPoints(Matrix4 matrix)
    {
        List<Vector3D2> transformed = new List<Vector3D2>();
        foreach (Vector3D2 item in this.points)
        {
            transformed.Add(PointQuantizer2.TransformPoint(item, matrix));
        }
        return new PointSequence(transformed);
    }
}
