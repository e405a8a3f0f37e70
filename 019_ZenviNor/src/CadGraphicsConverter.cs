/*
 * Converts a GraphicGroup into a PathBuilder5 path. The group's root value sets the fill mode,
 * each child CompositeShape becomes one figure, and each segment with area is dispatched by its
 * runtime type to a helper that appends it. Most helpers build a temporary path, map it through a
 * matrix built from the segment's top-left, top-right and bottom-left corners, append it to the
 * target, and dispose the temporary. A null group yields null. On any failure the partly built
 * path is disposed and the exception rethrown.
 */
using System;
using ZenviNor;

internal static class CadGraphicsConverter
{
    public static PathBuilder5 Convert(GraphicGroup a)
    {
        // Stays null when the group is null, so callers must check the result.
        PathBuilder5 pathBuilder = (PathBuilder5) null;
        if (a != null)
        {
            pathBuilder = new PathBuilder5();
            try
            {
                // The group's root value is cast straight to PolygonFillMode.
                pathBuilder.SetFillMode((PolygonFillMode) a.GetRoot());
                foreach (CompositeShape shape in a.GetChildren())
                {
                    // Each composite shape opens its own figure, so shapes are not joined to one
                    // another.
                    pathBuilder.StartFigure();
                    foreach (PathSegment2 segment in shape.GetItems())
                    {
                        // Segments without area are skipped entirely.
                        if (segment.HasArea())
                        {
                            // The first matching type wins, and a segment matching none of these
                            // types adds nothing.
                            if (segment is TensionCurve)
                                AddTensionCurve(pathBuilder, segment as TensionCurve);
                            else if (segment is BezierPathShape)
                                AddBezierPath(pathBuilder, segment as BezierPathShape);
                            else if (segment is PolylineShape)
                                AddPolyline(pathBuilder, segment as PolylineShape);
                            else if (segment is LabeledShape)
                                AddLabel(pathBuilder, segment as LabeledShape);
                            else if (segment is BoundedRectangle)
                                AddArcPath(pathBuilder, segment as BoundedRectangle);
                            else if (segment is ScaledRectangle)
                                AddPiePath(pathBuilder, segment as ScaledRectangle);
                            else if (segment is UnimplementedNodeList)
                                AddRectanglePath(pathBuilder, segment as UnimplementedNodeList);
                            else if (segment is RectangleEdgeBuilder)
                                AddEdgePolygon(pathBuilder, segment as RectangleEdgeBuilder);
                        }
                    }
                    // Only shapes reporting IsClosed get their figure closed, and open shapes stay
                    // open.
                    if (shape.IsClosed())
                        pathBuilder.CloseFigure();
                }
            }
            catch
            {
                // The caller never receives this builder on failure, so it is disposed here before
                // rethrowing.
                pathBuilder.Dispose();
                throw;
            }
        }
        return pathBuilder;
    }

    private static void AddEdgePolygon(PathBuilder5 a, RectangleEdgeBuilder b)
    {
        // The corners are listed around the perimeter, top-left, top-right, bottom-right,
        // bottom-left, so the polygon's edges do not cross.
        a.AddPolygon(PointExtensions.ToVectorArray(new PointF[4]
        {
            b.GetTopLeft(),
            b.GetTopRight(),
            b.GetBottomRight(),
            b.GetBottomLeft()
        }));
    }

    private static void AddRectanglePath(PathBuilder5 a, UnimplementedNodeList b)
    {
        PointF pointF = b.GetTopLeft();
        PathBuilder5 pathBuilder = new PathBuilder5();
        try
        {
            // The rectangle is laid out from the top-left point with the segment's width and
            // height, then reshaped by the corner matrix before being appended.
            FloatRect a1 = new FloatRect(pointF.X, pointF.Y, (float) b.GetWidth(), (float) b.GetHeight());
            pathBuilder.AddRectangle(a1);
            ApplyCornerTransform(pathBuilder, b);
            a.AddPath(pathBuilder, true);
        }
        finally
        {
            ((IDisposable)pathBuilder).Dispose();
        }
    }

    private static void AddPiePath(PathBuilder5 a, ScaledRectangle b)
    {
        PointF pointF = b.GetTopLeft();
        PathBuilder5 pathBuilder = new PathBuilder5();
        try
        {
            // The pie takes the bounds plus the segment's ScaleX and ScaleY values, then gets the
            // same corner matrix as the other rectangle-based shapes.
            pathBuilder.AddPie(pointF.X, pointF.Y, (float) b.GetWidth(), (float) b.GetHeight(), b.GetScaleX(), b.GetScaleY());
            ApplyCornerTransform(pathBuilder, b);
            a.AddPath(pathBuilder, true);
        }
        finally
        {
            ((IDisposable)pathBuilder).Dispose();
        }
    }

    private static void AddArcPath(PathBuilder5 a, BoundedRectangle b)
    {
        PointF pointF = b.GetTopLeft();
        PathBuilder5 pathBuilder = new PathBuilder5();
        try
        {
            FloatRect a1 = new FloatRect(pointF.X, pointF.Y, (float) b.GetWidth(), (float) b.GetHeight());
            pathBuilder.StartFigure();
            pathBuilder.AddArc(a1, b.GetScaleX(), b.GetScaleY());
            ApplyCornerTransform(pathBuilder, b);
            // When this flag is set, the arc's figure is closed and appended with false. Otherwise
            // it is appended open with true.
            if (b.__nae2a374adac77b060cb4f693())
            {
                pathBuilder.CloseFigure();
                a.AddPath(pathBuilder, false);
            }
            else
                a.AddPath(pathBuilder, true);
        }
        finally
        {
            ((IDisposable)pathBuilder).Dispose();
        }
    }

    private static void AddPolyline(PathBuilder5 a, PolylineShape b)
    {
        // The same flag used for arcs and tension curves picks a closed polygon over an open run
        // of lines.
        if (b.__nae2a374adac77b060cb4f693())
            a.AddPolygon(PointExtensions.ToVectorArray(b.GetPoints()));
        else
            a.AddLines(PointExtensions.ToVectorArray(b.GetPoints()));
    }

    private static void AddBezierPath(PathBuilder5 a, BezierPathShape b)
    {
        // Each item becomes either a cubic Bezier or a straight line, in sequence order.
        foreach (LinePoints linePoints in b.__na4d12f40f5fefaecd5689a55())
        {
            if (linePoints is PointPairSegment)
            {
                PointPairSegment segment = linePoints as PointPairSegment;
                // The last point comes from the same accessor that gives a plain line its end in
                // the else branch.
                a.AddBezier(PointExtensions.ToVector(segment.StartPoint()), PointExtensions.ToVector(segment.StartPoint2()), PointExtensions.ToVector(segment.EndPoint()), PointExtensions.ToVector(segment.__n5bf05d5373660abdad99d403()));
            }
            else
                a.AddLine(PointExtensions.ToVector(linePoints.StartPoint()), PointExtensions.ToVector(linePoints.__n5bf05d5373660abdad99d403()));
        }
    }

    private static void AddTensionCurve(PathBuilder5 a, TensionCurve b)
    {
        // With the flag set the points form a standalone curve; otherwise AddCurveContinuation is
        // used. Both pass the segment's tension.
        if (b.__nae2a374adac77b060cb4f693())
            a.AddCurve(PointExtensions.ToVectorArray(b.GetPoints()), b.GetTension());
        else
            a.AddCurveContinuation(PointExtensions.ToVectorArray(b.GetPoints()), b.GetTension());
    }

    private static void AddLabel(PathBuilder5 a, LabeledShape b)
    {
        PointF pointF = b.GetTopLeft();
        FloatRect a1 = new FloatRect(pointF.X, pointF.Y, (float) b.GetWidth(), (float) b.GetHeight());
        // The font derived from the fill style is disposed once the text path has been built.
        using (TextFont font = ImageHelpers.ToRasterImage(b.GetFillStyle()))
        {
            PathBuilder5 pathBuilder = new PathBuilder5();
            try
            {
                // The text is laid out in the segment's bounds with the font's family, style (as
                // int) and size, then reshaped by the corner matrix.
                pathBuilder.AddString(b.GetTitle(), font.GetFamily(), (int) font.GetStyle(), font.GetSize(), a1, DocumentConverter.Convert(b.GetOutline()));
                ApplyCornerTransform(pathBuilder, b);
                a.AddPath(pathBuilder, true);
            }
            finally
            {
                ((IDisposable)pathBuilder).Dispose();
            }
        }
    }

    private static void ApplyCornerTransform(PathBuilder5 a, CornerQuadBase b)
    {
        // Three corners are enough to define the matrix. It is disposed right after being applied.
        using (AffineMatrix8 matrix = AngleSweepBuilder.BuildSweep(b.GetTopLeft(), b.GetTopRight(), b.GetBottomLeft()))
            a.ApplyTransform(matrix);
    }
}
