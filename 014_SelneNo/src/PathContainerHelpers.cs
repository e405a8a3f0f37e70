/*
 * Manages the subpaths of a composite shape, treating its last child as the current subpath when
 * that child is a ClosedShape. The helpers open a fresh subpath when the current one is missing,
 * closed or already used. They also close subpaths one at a time or recursively, and start
 * polylines in the current subpath.
 */
using System;
using System.Drawing;

[ApiAttribute]
internal static class PathContainerHelpers
{
    [ApiAttribute]
    public static void EnsureOpenSubpath(CompositeShape shape)
    {
        ClosedShape last = GetLastSubpath(shape);
        // A last child that is not a ClosedShape also counts as missing, so an empty subpath is
        // appended.
        if (last == null || last.GetIsClosed() || last.ChildCount() != 0)
        {
            shape.AddChild(new ClosedShape());
        }
    }

    [ApiAttribute]
    public static void CloseSubpath(CompositeShape shape)
    {
        ClosedShape last = GetLastSubpath(shape);
        if (last != null)
        {
            last.SetIsClosed(true);
        }

        // A new empty subpath is appended even when there was none to close.
        shape.AddChild(new ClosedShape());
    }

    [ApiAttribute]
    public static void CloseAllSubpaths(CompositeShape shape)
    {
        if (shape == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312943842));
        }

        for (int i = 0; i < shape.ChildCount(); i++)
        {
            SceneNode child = shape[i];
            ClosedShape subpath = child as ClosedShape;
            if (subpath != null)
            {
                subpath.SetIsClosed(true);
                continue;
            }

            CompositeShape nested = child as CompositeShape;
            if (nested != null)
            {
                CloseAllSubpaths(nested);
            }
            else
            {
                // A child that is neither a subpath nor a nested composite throws, after earlier
                // children were already closed.
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312943865));
            }
        }
    }

    public static ClosedShape GetOrCreateSubpath(CompositeShape shape)
    {
        ClosedShape last = GetLastSubpath(shape);
        ClosedShape result;
        if (last == null || last.GetIsClosed())
        {
            result = new ClosedShape();
            shape.AddChild(result);
        }
        else
        {
            result = last;
        }

        return result;
    }

    public static PolylineShape AddPoint(CompositeShape shape, PointF point)
    {
        ClosedShape subpath = GetOrCreateSubpath(shape);
        // If the current subpath already ends in a polyline, that polyline is returned without the
        // point. The point is stored only in a newly created polyline.
        PolylineShape polyline = (subpath.ChildCount() == 0 ? null : subpath[subpath.ChildCount() - 1]) as PolylineShape;
        if (polyline != null)
        {
            return polyline;
        }

        polyline = new PolylineShape();
        polyline.Points.Add(point);
        subpath.AddChild(polyline);
        return polyline;
    }

    [ApiAttribute]
    public static ClosedShape GetLastSubpath(CompositeShape shape)
    {
        int index = shape.ChildCount() - 1;
        if (index < 0)
        {
            return null;
        }

        return shape[index] as ClosedShape;
    }
}
