/// <summary>
/// Writes visited shapes as path text to an EncodedStreamWriter. AddBrush sets isFigureStart. The
/// first point written afterwards goes through WriteStartPoint and clears the flag; later points
/// use WriteLinePoint. RemoveBrush appends a closing string for closed shapes. Because one flag is
/// shared across all visits, polylines and curves between one AddBrush and RemoveBrush form a
/// single figure.
/// </summary>
internal sealed class PathRecorder : ElementVisitor
{
    private readonly EncodedStreamWriter writer;
    private bool isFigureStart;
    public PathRecorder(EncodedStreamWriter streamWriter)
    {
        writer = streamWriter;
    }
    public override void AddBrush(ClosedShape shape)
    {
        isFigureStart = true;
    }
    public override void RemoveBrush(ClosedShape shape)
    {
        // If the flag is still set, no point was written since AddBrush, so an empty closed shape
        // writes no closing text.
        if (!isFigureStart && shape.GetIsClosed())
        {
            writer.WriteLine(StringDecoder.DecodeString(312641249));
        }
    }
    public override void ApplyOperation(PolylineShape shape)
    {
        if (shape.Points.Count <= 0)
            return;
        // Right after AddBrush, index 0 is written as the start and the rest as line points;
        // otherwise every point, index 0 included, is a line point. Points a, b, c at figure start
        // give start a, line b, line c.
        for (int i = 0; i < shape.Points.Count; i++)
        {
            if (isFigureStart)
            {
                WriteStartPoint(shape.Points[0]);
                isFigureStart = false;
            }
            else
            {
                WriteLinePoint(shape.Points[i]);
            }
        }
    }
    public override void ApplyFilter(BezierCurve2 curve)
    {
        BezierCurve3 segment = curve.Curve;
        // A curve's start point opens the figure when none is open; otherwise it continues the
        // figure as a line point.
        if (isFigureStart)
        {
            WriteStartPoint(segment.StartPoint);
            isFigureStart = false;
        }
        else
        {
            WriteLinePoint(segment.StartPoint);
        }
        // The two control points and the end point follow, separated by one decoded string and
        // ended by another.
        System.Drawing.PointF[] points = new System.Drawing.PointF[3];
        points[0] = curve.Curve.ControlPoint1;
        points[1] = curve.Curve.ControlPoint2;
        points[2] = curve.Curve.EndPoint;
        WriteCurvePoints(points);
    }
    private void WriteStartPoint(System.Drawing.PointF point)
    {
        writer.WritePoint(point);
        writer.WriteString(StringDecoder.DecodeString(312833770));
    }
    private void WriteLinePoint(System.Drawing.PointF point)
    {
        writer.WritePoint(point);
        writer.WriteString(StringDecoder.DecodeString(312805721));
    }
    private void WriteCurvePoints(System.Drawing.PointF[] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            writer.WritePoint(points[i]);
            if (i < points.Length - 1)
            {
                writer.WriteString(StringDecoder.DecodeString(312691584));
            }
        }
        writer.WriteString(StringDecoder.DecodeString(312805743));
    }
}
