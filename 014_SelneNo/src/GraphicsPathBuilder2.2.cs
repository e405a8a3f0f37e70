using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Aspose.Rendering;

/// <summary>
/// GraphicsPath building from path segments.
/// </summary>
internal class GraphicsPathBuilder2 : RenderVisitor
{
    private GraphicsPath path;

    /// <summary>
    /// Initializes a new instance of the <see cref="GraphicsPathBuilder2"/> class.
    /// </summary>
    public GraphicsPathBuilder2()
    {
    }

    /// <summary>
    /// Called when path is starting.
    /// </summary>
    /// <param name="garmenixPath">The path.</param>
    public override void BeginPath(GarmenixPath garmenixPath)
    {
        // A new path is created per BeginPath, discarding any earlier one; the other callbacks
        // need BeginPath first.
        path = new GraphicsPath(garmenixPath.dptr());
    }

    /// <summary>
    /// Called when path figure is starting.
    /// </summary>
    /// <param name="pathFigure">The path figure.</param>
    public override void BeginFigure(GarmenixPathFigure pathFigure)
    {
        path.StartFigure();
    }

    /// <summary>
    /// Called when path figure is ending.
    /// </summary>
    /// <param name="pathFigure">The path figure.</param>
    public override void EndFigure(GarmenixPathFigure pathFigure)
    {
        // Open figures are left unclosed, so no closing segment is added.
        if (pathFigure.IsClosed())
        {
            path.CloseFigure();
        }
    }

    /// <summary>
    /// Called on poly line segment.
    /// </summary>
    /// <param name="polyLineSegment">The poly line segment.</param>
    public override void DrawSegment(GarmenixPolyLineSegment polyLineSegment)
    {
        PointF[] points = new PointF[polyLineSegment.dput().Count];

        for (int index = 0; index < polyLineSegment.dput().Count; index++)
        {
            points[index] = ReplaceNaN(polyLineSegment.dput()[index]);
        }

        // A polyline whose points all coincide would add no visible length; moving the last point
        // 0.5 to the right makes it render.
        if (points != null && points.Length > 1)
        {
            int index = 0;
            bool allSame = true;
            PointF first = points[0];
            for (index = 1; index < points.Length; index++)
            {
                if (first != points[index])
                {
                    allSame = false;
                    break;
                }
            }

            if (allSame)
            {
                points[points.Length - 1] = new PointF(first.X + 0.5f, first.Y);
            }
        }

        // An empty segment adds nothing.
        if (points.Length > 0)
        {
            path.AddLines(points);
        }
    }

    /// <summary>
    /// Called when drawing a bezier path segment.
    /// </summary>
    /// <param name="bezier">The bezier.</param>
    public override void DrawItem(BezierNode bezier)
    {
        // When all four control points agree to two decimals, the curve is a point and is added as
        // a line instead of a bezier.
        if (Math.Round(bezier.GetCurve().ckvj().X, 2) == Math.Round(bezier.GetCurve().ckvl().X, 2))
        {
            if (Math.Round(bezier.GetCurve().ckvj().Y, 2) == Math.Round(bezier.GetCurve().ckvl().Y, 2))
            {
                if (Math.Round(bezier.GetCurve().ckvl().X, 2) == Math.Round(bezier.GetCurve().ckvn().X, 2))
                {
                    if (Math.Round(bezier.GetCurve().ckvl().Y, 2) == Math.Round(bezier.GetCurve().ckvn().Y, 2))
                    {
                        if (Math.Round(bezier.GetCurve().ckvn().X, 2) == Math.Round(bezier.GetCurve().ckvp().X, 2))
                        {
                            if (Math.Round(bezier.GetCurve().ckvn().Y, 2) == Math.Round(bezier.GetCurve().ckvp().Y, 2))
                            {
                                path.AddLine(ReplaceNaN(bezier.GetCurve().ckvj()), ReplaceNaN(bezier.GetCurve().ckvp()));
                                return;
                            }
                        }
                    }
                }
            }
        }

        path.AddBezier(ReplaceNaN(bezier.GetCurve().ckvj()), ReplaceNaN(bezier.GetCurve().ckvl()), ReplaceNaN(bezier.GetCurve().ckvn()), ReplaceNaN(bezier.GetCurve().ckvp()));
    }

    public System.Drawing.Drawing2D.GraphicsPath GetPath()
    {
        return path;
    }

    protected void SetPath(System.Drawing.Drawing2D.GraphicsPath value)
    {
        path = value;
    }

    /// <summary>
    /// Empty value replacement for point values.
    /// </summary>
    /// <param name="point">The point.</param>
    private static System.Drawing.PointF ReplaceNaN(System.Drawing.PointF point)
    {
        // NaN coordinates become 0, so a NaN point lands at the origin.
        float x = float.IsNaN(point.X) ? 0 : point.X;
        float y = float.IsNaN(point.Y) ? 0 : point.Y;
        return new System.Drawing.PointF(x, y);
    }
}
