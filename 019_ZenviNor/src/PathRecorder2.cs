using System.Linq;

/// <summary>
/// Turns visited shape data into a PathBuilder5. A group call creates a fresh builder from the
/// group's clip. Path calls open a figure and close it if the path is closed. Point sequences are
/// added as line runs, and Bezier segments as curves or lines. A group call must come first,
/// because the other handlers use the builder and it is null until then.
/// </summary>
internal class PathRecorder2 : VisualNode
{
    /// <summary>
    /// Remove2 also replaces this builder, so anything recorded before that call can no longer be
    /// reached through GetRecorder.
    /// </summary>
    private PathBuilder5 _recorder;

    public override void Add2(ShapeGroup group)
    {
        _recorder = new PathBuilder5(group.GetClip());
    }

    public override void Remove2(ShapeGroup group)
    {
        _recorder = new PathBuilder5(group.GetClip());
    }

    public override void Add3(PathGeometry3 path)
    {
        _recorder.StartFigure();
    }

    public override void Remove3(PathGeometry3 path)
    {
        if (path.IsClosed())
        {
            _recorder.CloseFigure();
        }
    }

    public override void SetTarget(PointSequence3 sequence)
    {
        Vector3D2[] points = sequence.GetPoints().ToArray();
        if (points != null)
        {
            // Sequences with zero or one point add nothing to the figure.
            if (points.Length > 1)
            {
                bool allSame = true;
                Vector3D2 first = points[0];
                for (int index = 1; index < points.Length; index++)
                {
                    // Compares coordinates, so separate equal points count as the same.
                    if (first.GetX() != points[index].GetX() || first.GetY() != points[index].GetY())
                    {
                        allSame = false;
                        break;
                    }
                }

                // Example: the points (2,3), (2,3) are all the same, so the last one becomes
                // (2.5,3), and the run has a length of 0.5 instead of zero.
                if (allSame)
                {
                    points[points.Length - 1] = new Vector3D2(first.GetX() + 0.5, first.GetY());
                }

                _recorder.AddLines(Vector3D2.ToPointFArray(points));
            }
        }
    }

    public override void SetSource(BezierSegment segment)
    {
        // Each coordinate is rounded to two decimals, and the chain of comparisons holds only when
        // all four control points coincide. For example, a start point at x 1.004 and an end point
        // at x 1.001 both round to 1.00. Distinct but collinear handles still give a Bezier.
        bool isLine =
            System.Math.Round(segment.GetCurve().GetStartPoint().GetX(), 2) == System.Math.Round(segment.GetCurve().GetStartHandle().GetX(), 2)
            && System.Math.Round(segment.GetCurve().GetStartPoint().GetY(), 2) == System.Math.Round(segment.GetCurve().GetStartHandle().GetY(), 2)
            && System.Math.Round(segment.GetCurve().GetStartHandle().GetX(), 2) == System.Math.Round(segment.GetCurve().GetEndHandle().GetX(), 2)
            && System.Math.Round(segment.GetCurve().GetStartHandle().GetY(), 2) == System.Math.Round(segment.GetCurve().GetEndHandle().GetY(), 2)
            && System.Math.Round(segment.GetCurve().GetEndHandle().GetX(), 2) == System.Math.Round(segment.GetCurve().GetEndPoint().GetX(), 2)
            && System.Math.Round(segment.GetCurve().GetEndHandle().GetY(), 2) == System.Math.Round(segment.GetCurve().GetEndPoint().GetY(), 2);

        // A segment whose points all coincide is added as a straight line from its start point to
        // its end point.
        if (isLine)
        {
            PathBuilder5 lineBuilder = _recorder;
            Offset2D lineStart = segment.GetCurve().GetStartPoint().ToPointF();
            lineBuilder.AddLine(lineStart, segment.GetCurve().GetEndPoint().ToPointF());
            return;
        }

        PathBuilder5 builder = _recorder;
        Offset2D start = segment.GetCurve().GetStartPoint().ToPointF();
        Offset2D startHandle = segment.GetCurve().GetStartHandle().ToPointF();
        Offset2D endHandle = segment.GetCurve().GetEndHandle().ToPointF();
        builder.AddBezier(start, startHandle, endHandle, segment.GetCurve().GetEndPoint().ToPointF());
    }

    public PathBuilder5 GetRecorder()
    {
        return _recorder;
    }

    /// <summary>
    /// Lets derived classes replace the builder that the handlers write into.
    /// </summary>
    protected void SetRecorder(PathBuilder5 recorder)
    {
        _recorder = recorder;
    }
}
