/// <summary>
/// Handles polyline records by prepending the current point and then either appending the lines to
/// the open path or, outside a path, drawing them when a pen is selected; in both cases the last
/// point becomes the new position. CanProcess returns true only outside a path.
/// </summary>
internal abstract class PathWriter : HandlerOwner
{
    protected abstract void DrawPoints(Aspose.Drawing.Point[] points, DrawingState state);

    public override void Process(FileHeader3 header, DrawingState state)
    {
        PolylineRecord polyline = (PolylineRecord)header;
        // One extra slot holds the starting position, so n record points give n + 1 points and n
        // segments.
        Aspose.Drawing.Point[] points = new Aspose.Drawing.Point[polyline.GetPointCount() + 1];
        points[0] = state.IsInPath() ? state.GetPathPosition() : state.GetCurrentPosition();
        for (int i = 0; i < polyline.GetPoints().Length; ++i)
        {
            points[i + 1] = polyline.GetPoints()[i].ToPoint();
        }

        if (state.IsInPath())
        {
            state.GetPath().AddLines(points);
            state.SetPathPosition(points[points.Length - 1]);
        }
        else
        {
            if (state.GetPen() != null)
            {
                DrawPoints(points, state);
            }

            // The position moves even when no pen is selected and nothing is drawn.
            state.SetCurrentPosition(points[points.Length - 1]);
        }
    }

    internal override bool CanProcess(FileHeader3 header, DrawingState state)
    {
        return !state.IsInPath();
    }
}
