/*
 * Visits rendered path nodes and rebuilds them as figures and shapes of a GraphicsPath. EnterPath
 * must come first because it creates the path that EnterPathFigure adds each new figure to.
 * Polyline and Bezier segments are then appended to the current figure. Degenerate input is
 * reshaped so it still draws: a polyline of identical points gets a half-unit width, and a Bezier
 * whose four points coincide becomes a straight line.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.Shapes;

/// <summary>
///  Converts rendered path nodes into figures of a <see cref="GraphicsPath"/>.
/// </summary>
internal class PathConverter : GarmenixRenderVisitor
{
    private GraphicsPath currentPath;
    /// <summary>
    /// Segments visited before the first EnterPathFigure go into this figure, which is not attached
    /// to any path.
    /// </summary>
    private Figure currentFigure = new Figure();

    public PathConverter()
    {
    }

    public GraphicsPath GetCurrentPath()
    {
        return currentPath;
    }

    protected void SetCurrentPath(GraphicsPath path)
    {
        currentPath = path;
    }

    public override void EnterPath(Aspose.Rendering.GarmenixPath path)
    {
        currentPath = new GraphicsPath((FillMode)path.avqc());
    }

    public override void EnterPathFigure(Aspose.Rendering.GarmenixPathFigure figure)
    {
        currentFigure = new Figure();
        currentPath.AddFigure(currentFigure);
    }

    public override void LeavePathFigure(Aspose.Rendering.GarmenixPathFigure figure)
    {
        // Only sets IsClosed to true; a figure that reports itself open keeps its previous value.
        if (figure.aoqz() && currentFigure != null)
        {
            currentFigure.IsClosed = figure.aoqz();
        }
    }

    public override void EnterPolyLineSegment(Aspose.Rendering.GarmenixPolyLineSegment segment)
    {
        PointF[] points = DrawingConverter.ToAsposePointFArray(segment.aorb().ToArray());
        // Null arrays and single points are passed through unchanged.
        if (points != null && points.Length > 1)
        {
            bool allSame = true;
            PointF first = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                if (first != points[i])
                {
                    allSame = false;
                    break;
                }
            }

            if (allSame)
            {
                // A polyline whose points all coincide gets its last point moved 0.5 along X, so
                // (3,4),(3,4) becomes (3,4),(3.5,4).
                points[points.Length - 1] = new PointF(first.X + 0.5f, first.Y);
            }
        }

        currentFigure.AddShape(new PolygonShape(points));
    }

    public override void EnterBlock(BezierSegment2 block)
    {
        BezierSegment3 segment = block.GetPoints();
        System.Drawing.PointF start = segment.GetStart();
        System.Drawing.PointF control1 = segment.GetControl1();
        System.Drawing.PointF control2 = segment.GetControl2();
        System.Drawing.PointF end = segment.GetEnd();

        // When all four points coincide at two decimals, a straight line from start to end is
        // added instead of a curve.
        if (AreClose(start, control1) && AreClose(control1, control2) && AreClose(control2, end))
        {
            System.Drawing.PointF[] line = new System.Drawing.PointF[] { start, end };
            currentFigure.AddShape(new PolygonShape(DrawingConverter.ToAsposePointFArray(line)));
            return;
        }

        System.Drawing.PointF[] curve = new System.Drawing.PointF[] { start, control1, control2, end };
        currentFigure.AddShape(new BezierShape(DrawingConverter.ToAsposePointFArray(curve)));
    }

    private static bool AreClose(System.Drawing.PointF first, System.Drawing.PointF second)
    {
        // Coordinates are rounded to two decimals before comparing: 1.004 and 1.001 both become
        // 1.00, while 1.004 and 1.006 become 1.00 and 1.01.
        return Math.Round((double)first.X, 2) == Math.Round((double)second.X, 2)
            && Math.Round((double)first.Y, 2) == Math.Round((double)second.Y, 2);
    }
}
