/*
 * Turns path geometry into text for a page content stream through PayloadWriter6. Add3 only raises
 * pathStarted. The next polyline or Bézier segment then writes its first point with the start
 * suffix and clears the flag, and every later point gets the next-point suffix. Remove3 reads the
 * same flag to decide whether the path got any segment before it emits its closing text.
 */
using System.Text;

internal sealed class PageStreamWriter : VisualNode
{
    private readonly PayloadWriter6 writer;
    /// <summary>
    /// True between Add3 and the first segment written; all three overrides share it, so the first
    /// point of a new path is marked differently from the rest.
    /// </summary>
    private bool pathStarted;

    public PageStreamWriter(PayloadWriter6 writer)
    {
        this.writer = writer;
    }

    public override void Add3(PathGeometry3 path)
    {
        this.pathStarted = true;
    }

    public override void Remove3(PathGeometry3 path)
    {
        // A path that got no segment after Add3 writes nothing here, even when it is closed.
        if (this.pathStarted)
        {
            return;
        }

        PathGeometry3 path2 = path;
        if (path2.IsClosed())
        {
            this.writer.WriteNullableString(ResourceStrings2.GetString(-923394523));
        }
    }

    public override void SetTarget(PointSequence3 curveSegment)
    {
        if (curveSegment.GetPoints().Count <= 0)
        {
            return;
        }

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < curveSegment.GetPoints().Count; i++)
        {
            // With pathStarted set, the first pass writes point 0 with the start suffix and clears
            // the flag, and later passes write points 1 onward. Without it, point 0 is written
            // like every other point. For three points after Add3 this gives: start p0, next p1,
            // next p2.
            if (this.pathStarted)
            {
                sb.Append(PdfWriter.FormatDouble(curveSegment.GetPoints()[0].GetX()));
                sb.Append(' ');
                sb.Append(PdfWriter.FormatDouble(curveSegment.GetPoints()[0].GetY()));
                sb.Append(ResourceStrings2.GetString(-922784316));
                this.pathStarted = false;
            }
            else
            {
                sb.Append(PdfWriter.FormatDouble(curveSegment.GetPoints()[i].GetX()));
                sb.Append(' ');
                sb.Append(PdfWriter.FormatDouble(curveSegment.GetPoints()[i].GetY()));
                sb.Append(ResourceStrings2.GetString(-922779665));
            }
        }

        // All points of the segment are built into one string and written as a single UTF-8 byte
        // range. SetSource, by contrast, writes each point through the writer's own methods.
        var strResult = Encoding.UTF8.GetBytes(sb.ToString());
        this.writer.WriteByteRange(strResult, 0, strResult.Length);
    }

    public override void SetSource(BezierSegment curveSegment)
    {
        // The curve's start point is written first, as a start or next point depending on
        // pathStarted, the same rule SetTarget follows.
        if (this.pathStarted)
        {
            Vector3D2 pt1 = curveSegment.GetCurve().GetStartPoint();
            this.WriteStartPoint(pt1);
            this.pathStarted = false;
        }
        else
        {
            Vector3D2 pt1 = curveSegment.GetCurve().GetStartPoint();
            this.WriteNextPoint(pt1);
        }

        // Write control points (cubics)
        Vector3D2[] ptArray = new Vector3D2[3]; // always 3
        // Start handle, end handle and end point go in that order; WriteControlPoints separates
        // them and closes the segment.
        ptArray[0] = curveSegment.GetCurve().GetStartHandle();
        ptArray[1] = curveSegment.GetCurve().GetEndHandle();
        ptArray[2] = curveSegment.GetCurve().GetEndPoint();
        this.WriteControlPoints(ptArray);
    }

    private void WriteStartPoint(Offset2D point)
    {
        this.writer.WriteValueEntry(point); // write point

        this.writer.WriteFieldName(ResourceStrings2.GetString(-922784316));
    }

    private void WriteStartPoint(Vector3D2 point)
    {
        this.writer.WriteValueHolder(point); // write point

        this.writer.WriteFieldName(ResourceStrings2.GetString(-922784316));
    }

    private void WriteNextPoint(Offset2D point)
    {
        this.writer.WriteValueEntry(point); // write point

        this.writer.WriteFieldName(ResourceStrings2.GetString(-922779665));
    }

    private void WriteNextPoint(Vector3D2 point)
    {
        this.writer.WriteValueHolder(point); // write point

        this.writer.WriteFieldName(ResourceStrings2.GetString(-922779665));
    }

    private void WriteControlPoints(Vector3D2[] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            this.writer.WriteValueHolder(points[i]); // write point
            // The separator goes only between points, so three points give point, separator,
            // point, separator, point, followed by the closing string once.
            if (i < points.Length - 1)
            {
                this.writer.WriteFieldName(ResourceStrings2.GetString(-923334665));
            }
        }

        this.writer.WriteFieldName(ResourceStrings2.GetString(-922779659));
    }
}
