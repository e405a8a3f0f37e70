/*
 * Turns a PathBuilder into a compact path-data string of M, L, C and Z commands. It acts as the
 * sink that the path calls back through Paint. WritePath resets the buffer, optionally adds a
 * fill-rule prefix, then lets the path visit its figures, point runs and Bézier segments. The
 * startFigure flag, shared across these callbacks, turns the first point after a figure starts
 * into a move and later points into lines. Each coordinate can be converted from points to pixels
 * and is written as "x,y " with a trailing space.
 */
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
internal sealed class PathDataWriter : IAnnotationSink
{
    private readonly bool convertToPixels;
    private StringBuilder builder;
    private bool startFigure;
    internal PathDataWriter()
    {
        convertToPixels = false;
    }
    internal PathDataWriter(bool convertToPixels)
    {
        this.convertToPixels = convertToPixels;
    }
    internal string WritePath(PathBuilder path)
    {
        return WritePath(path, false);
    }
    [MarkerAttribute2(true)]
    internal string WritePath(PathBuilder path, bool writeFillRule)
    {
        // A fresh buffer for each call lets one writer render many paths; the sink callbacks write
        // into whichever buffer the current call created.
        builder = new StringBuilder();
        // Only Winding paths get the "F 1 " prefix, and only when asked; alternate fill writes no
        // prefix.
        if (path.FillMode() == FillMode.Winding && writeFillRule)
        {
            builder.Append("F 1 ");
        }
        path.Paint(this);
        return builder.ToString();
    }
    void IAnnotationSink.Visit(PathFigure figure)
    {
        // Marks the start of a figure, so the next point or segment emits M instead of L.
        startFigure = true;
    }
    void IAnnotationSink.RebuildAfterChange(PathFigure figure)
    {
        // Z is appended right after the last coordinate of the figure's final piece.
        if (figure.IsClosed())
        {
            builder.Append('Z');
        }
    }
    void IAnnotationSink.Visit(PointPath points)
    {
        if (points.GetPoints().GetCount() > 0)
        {
            // For points A, B, C after a new figure, the first pass writes "M A" and clears the
            // flag, then the later passes write "L B" and "L C". If no figure just began, A
            // becomes a line continuing the previous piece.
            for (int i = 0; i < points.GetPoints().GetCount(); i++)
            {
                if (startFigure)
                {
                    MoveTo(points.GetPoints()[0]);
                    startFigure = false;
                }
                else
                {
                    LineTo(points.GetPoints()[i]);
                }
            }
        }
    }
    void IAnnotationSink.Visit(BezierSegment segment)
    {
        if (startFigure)
        {
            MoveTo(segment.StartPoint2());
            startFigure = false;
        }
        else
        {
            // Inside a figure the segment's start point is still emitted as a line, so each curve
            // begins from its own start point.
            LineTo(segment.StartPoint2());
        }
        // C takes three points: first control, second control, then end point.
        CurveTo(new System.Drawing.PointF[3] { segment.Control1(), segment.Control2(), segment.EndPoint2() });
    }
    private void MoveTo(System.Drawing.PointF point)
    {
        builder.Append('M');
        AppendPoint(point);
    }
    private void LineTo(System.Drawing.PointF point)
    {
        builder.Append('L');
        AppendPoint(point);
    }
    private void CurveTo(System.Drawing.PointF[] points)
    {
        builder.Append('C');
        for (int i = 0; i < points.Length; i++)
        {
            AppendPoint(points[i]);
        }
    }
    private float ConvertCoordinate(float value)
    {
        if (!convertToPixels)
        {
            return value;
        }
        // Only pixel mode converts, using UnitConverter5.PointsToPixels and narrowing the result
        // back to float.
        return (float)UnitConverter5.PointsToPixels(value);
    }
    private void AppendPoint(System.Drawing.PointF point)
    {
        builder.Append(NumberFormatter.Format(ConvertCoordinate(point.X)));
        builder.Append(',');
        builder.Append(NumberFormatter.Format(ConvertCoordinate(point.Y)));
        builder.Append(' ');
    }
}
