/*
 * Line segment between two 3D points. Moving, scaling and basis transforms are all done by calling
 * the matching operation on each endpoint vector. GetRelated returns a new one-element list that
 * holds just this segment.
 */
using System.Collections.Generic;

internal sealed class LineSegment4 : IRelatedItems, IObserverBase
{
    private Vector34 _start;
    private Vector34 _end;

    /// <summary>
    /// The six coordinates build two new endpoint vectors.
    /// </summary>
    public LineSegment4(double startX, double startY, double startZ, double endX, double endY, double endZ)
    {
        SetStart(new Vector34(startX, startY, startZ));
        SetEnd(new Vector34(endX, endY, endZ));
    }

    public Vector34 GetStart()
    {
        return _start;
    }

    public void SetStart(Vector34 value)
    {
        _start = value;
    }

    public Vector34 GetEnd()
    {
        return _end;
    }

    public void SetEnd(Vector34 value)
    {
        _end = value;
    }

    public void Move(Vector34 offset)
    {
        // The results of Add are not assigned back, so the move takes effect only through the
        // endpoint objects themselves.
        GetStart().Add(offset);
        GetEnd().Add(offset);
    }

    public void Transform(Vector34 xAxis, Vector34 zAxis)
    {
        // The two-axis form passes null as the y axis to the three-axis transform.
        Transform(xAxis, null, zAxis);
    }

    public void Transform(Vector34 xAxis, Vector34 yAxis, Vector34 zAxis)
    {
        // Both endpoints go through the same basis transform, which keeps the segment consistent.
        Vector3Math.ApplyBasisTransform(GetStart(), xAxis, yAxis, zAxis);
        Vector3Math.ApplyBasisTransform(GetEnd(), xAxis, yAxis, zAxis);
    }

    public List<LineSegment4> GetRelated()
    {
        List<LineSegment4> related = new List<LineSegment4>();
        related.Add(this);
        return related;
    }

    public void Scale(double factor)
    {
        GetStart().Scale(factor);
        GetEnd().Scale(factor);
    }
}
