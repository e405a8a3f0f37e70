/*
 * Turns a point array with one segment flag per point into a group of path figures with winding
 * fill. A point of kind 0 closes the current figure and starts a new one. Consecutive points of
 * the same kind gather in a pending list, and AppendSegment flushes them as a polyline (kind 1) or
 * Bezier segments (kind 3); other kinds add nothing. A figure counts as closed when the alignment
 * of its last point has bit 8 set.
 */
using System.Collections.Generic;
internal static class PathConverter
{
    public static ShapeGroup ConvertPath(ShapeGeometry3 shape)
    {
        // A style with bit 4096 set yields null rather than an empty group.
        if ((shape.GetStyle() & (nfe)4096) == (nfe)4096)
        {
            return null;
        }
        Offset2D[] points = PointExtensions.ToVectorArray(shape.GetPoints());
        PackedFlags41[] segments = (PackedFlags41[])shape.GetSegments();
        return ConvertPath(points, segments);
    }
    public static ShapeGroup ConvertPath(Offset2D[] points, PackedFlags41[] segments)
    {
        PathGeometry3 figure;
        int index;
        List<Offset2D> pending;
        ShapeGroup group = new ShapeGroup();
        group.SetClip(PolygonFillMode.Winding);
        pending = new List<Offset2D>();
        figure = null;
        CompressionKind2 kind = 0;
        ColorType2 alignment = 0;
        // Null points give an empty group; otherwise segments needs at least as many entries as
        // points.
        if (points == null)
        {
            return group;
        }
        for (index = 0; index < points.Length; index = index + 1)
        {
            // A change of kind flushes the run, and the new run starts from the previous point so
            // the pieces join. With kinds 0,1,1,3,3,3, index 3 emits p0–p2 as a polyline and the
            // Bezier run becomes p2–p5.
            if (kind != 0 && kind != segments[index].GetKind())
            {
                AppendSegment(figure, pending, kind);
                pending.Clear();
                if (segments[index].GetKind() != 0 && index > 0)
                {
                    pending.Add(points[index - 1]);
                }
            }
            if (segments[index].GetKind() == 0)
            {
                pending.Clear();
                if (figure != null && figure.ChildCount() > 0)
                {
                    // The alignment still holds the previous point's value, which is the last
                    // point of the figure being finished.
                    figure.SetClosed((alignment & (ColorType2)8) == (ColorType2)8);
                    group.AddChild(figure);
                }
                figure = new PathGeometry3();
            }
            pending.Add(points[index]);
            kind = segments[index].GetKind();
            alignment = segments[index].GetAlignment();
        }
        // The final run is flushed, and the last figure is added only if it gained any children.
        if (pending.Count > 0)
        {
            AppendSegment(figure, pending, kind);
        }
        if (figure != null && figure.ChildCount() > 0)
        {
            figure.SetClosed((alignment & (ColorType2)8) == (ColorType2)8);
            group.AddChild(figure);
        }
        return group;
    }
    private static void AppendSegment(PathGeometry3 figure, List<Offset2D> points, CompressionKind2 kind)
    {
        if (kind == (CompressionKind2)1)
        {
            // A polyline needs at least two points, so a lone pending point is dropped.
            if (points.Count > 1)
            {
                figure.AddPolyline(Vector3D2.FromPointFArray(points.ToArray()));
            }
            return;
        }
        if (kind == (CompressionKind2)3)
        {
            figure.AddBezierSegments(Vector3D2.FromPointFArray(points.ToArray()));
        }
    }
}
