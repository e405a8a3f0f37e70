/*
 * Turns path figures into drawing records by writing points, markers and record codes through the
 * BinaryRecordWriter the coordinator supplies. Visiting a figure resets the state; point paths and
 * Bezier segments then emit a move-to for the figure's first point and line-to or curve-to records
 * after it. RebuildAfterChange emits close-path for a closed figure once anything was written.
 * isFirstPoint and lastPoint carry state across the visits of one figure.
 */
using System.Drawing;

internal sealed class PathRecordWriter : IAnnotationSink
{
    private readonly Coordinator coordinator;

    private bool isFirstPoint;
    
    private PointF lastPoint = PointF.Empty;
    
    internal PathRecordWriter(Coordinator coordinator) => this.coordinator = coordinator;

    void IAnnotationSink.Visit(PathFigure figure)
    {
        isFirstPoint = true;
        lastPoint = PointF.Empty;
    }

    void IAnnotationSink.RebuildAfterChange(PathFigure figure)
    {
        // A figure that wrote no point keeps isFirstPoint true, so no close-path is written for
        // it.
        if (!isFirstPoint && figure.IsClosed())
        {
            GetWriter ().WriteEnum (RecordCode.ClosePath);
        }
    }

    void IAnnotationSink.Visit(PointPath path)
    {
        if (path.GetPoints ().GetCount () <= 0)
        {
            return;
        }

        // On a figure's first path, index 0 becomes the move-to and later points line-tos; on
        // later paths every point, even the first, is a line-to. Points A, B, C at figure start
        // give MoveTo A, LineTo B, LineTo C.
        for (var index = 0; index < path.GetPoints ().GetCount (); index++)
        {
            if (isFirstPoint)
            {
                WriteMoveTo (path.GetPoints () [0]);
                isFirstPoint = false;
            }
            else
            {
                WriteLineTo (path.GetPoints () [index]);
            }
        }

        lastPoint = path.GetPoints () [path.GetPoints ().GetCount () - 1];
    }

    void IAnnotationSink.Visit(BezierSegment segment)
    {
        if (isFirstPoint)
        {
            WriteMoveTo (segment.StartPoint2 ());
            isFirstPoint = false;
        }
        else if (lastPoint != segment.StartPoint2 ())
        {
            WriteLineTo (segment.StartPoint2 ());
        }

        var points = new PointF[3];
        points [0] = segment.Control1 ();
        points [1] = segment.Control2 ();
        points [2] = segment.EndPoint2 ();

        WriteCurveTo (points);
        lastPoint = segment.EndPoint2 ();
    }
    
    /// <summary>
    /// Each record writes its point data and a marker per point, then the record code last.
    /// </summary>
    private void WriteMoveTo (PointF point)
    {
        GetWriter ().WritePoint (point);
        GetWriter ().WriteEnumValue (RecordMarker.Start);
        GetWriter ().WriteEnum (RecordCode.MoveTo);
    }
    
    private void WriteLineTo (PointF point)
    {
        GetWriter ().WritePoint (point);
        GetWriter ().WriteEnumValue (RecordMarker.End);
        GetWriter ().WriteEnum (RecordCode.LineTo);
    }
    
    private void WriteCurveTo (PointF [] points)
    {
        GetWriter ().WritePoint (points [0]);
        GetWriter ().WriteEnumValue (RecordMarker.Control1);
        GetWriter ().WritePoint (points [1]);
        GetWriter ().WriteEnumValue (RecordMarker.Control2);
        GetWriter ().WritePoint (points [2]);
        GetWriter ().WriteEnumValue (RecordMarker.End);
        GetWriter ().WriteEnum (RecordCode.CurveTo);
    }
    
    private BinaryRecordWriter GetWriter () => coordinator.GetCore ();
}
