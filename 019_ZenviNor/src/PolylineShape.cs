/*
 * Stores an ordered list of points and a closed flag, exposed through GetCaptured and SetCaptured.
 * Bounds, the centroid and line segments are derived from the list on each call. GetPoints returns
 * a copy, so callers cannot change the list through it, while Reverse and ApplyTransform change
 * the points in place.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor;

[Serializable]
internal class PolylineShape : PathSegment2, ICursorState
{
    private readonly List<PointF> points = new List<PointF>();
    private bool closed;

    public PolylineShape()
    {
    }

    public PolylineShape(PointF[] points, bool closed)
    {
        // Throws on a null array, whereas SetPoints treats null as an empty list.
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923739555));
        }

        this.points.AddRange(points);
        this.closed = closed;
    }

    public PointF[] GetPoints()
    {
        return points.ToArray();
    }

    public void SetPoints(PointF[] value)
    {
        points.Clear();
        if (value != null)
        {
            points.AddRange(value);
        }
    }

    [SpecialName]
    public bool GetCaptured()
    {
        return closed;
    }

    [SpecialName]
    public void SetCaptured(bool value)
    {
        closed = value;
    }

    [SpecialName]
    public override RectangleF GetExtent()
    {
        return GeometryHelper2.GetBounds(points.ToArray());
    }

    [SpecialName]
    public override PointF GetCenter()
    {
        return GeometryHelper2.Centroid(points.ToArray());
    }

    [SpecialName]
    public override LinePoints[] GetSegments()
    {
        LinePoints[] array;
        // With one point or none, an empty segment array is returned, which matches HasSegments.
        if (points.Count > 1)
        {
            // A closing segment from the last point back to the first is added only when those two
            // points differ. For example, four distinct points give 4 segments when closed, and 3
            // when open or when the last point repeats the first.
            if (closed && points[0] != points[points.Count - 1])
            {
                array = new LinePoints[points.Count];
                array[points.Count - 1] = new LineSegmentShape(points[points.Count - 1], points[0]);
            }
            else
            {
                array = new LinePoints[points.Count - 1];
            }

            // The loop fills slots 0 to Count-2, so a closing segment placed in the last slot is
            // not overwritten.
            for (int i = 1; i < points.Count; i++)
            {
                LineSegmentShape segment = new LineSegmentShape(points[i - 1], points[i]);
                array[i - 1] = segment;
            }
        }
        else
        {
            array = new LinePoints[0];
        }

        return array;
    }

    [SpecialName]
    public override bool HasSegments()
    {
        return points.Count > 1;
    }

    [SpecialName]
    public virtual PointF GetPosition()
    {
        // An empty list makes this throw ArgumentOutOfRangeException, and GetEndPosition behaves
        // the same way.
        return points[0];
    }

    [SpecialName]
    public virtual PointF GetEndPosition()
    {
        return points[points.Count - 1];
    }

    public void Reverse()
    {
        points.Reverse();
    }

    public override RectangleF GetBounds(AffineMatrix7 matrix)
    {
        return GeometryHelper2.TransformAndGetBounds(points.ToArray(), matrix);
    }

    public override void ApplyTransform(AffineMatrix7 matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923739614));
        }

        // TransformPoints works on an array copy; writing the results back by index updates the
        // list in place and keeps its order.
        PointF[] array = points.ToArray();
        matrix.TransformPoints(array);
        for (int i = 0; i < array.Length; i++)
        {
            points[i] = array[i];
        }
    }
}
