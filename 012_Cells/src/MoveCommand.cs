/*
 * Holds the start and end points of one path segment as mutable values; the constructor goes
 * through the same setters that later updates use.
 */
using System.Drawing;

internal sealed class MoveCommand : IPathSegment
{
    private PointF _start;

    private PointF _end;

    public MoveCommand(PointF start, PointF end)
    {
        SetStart(start);
        SetEnd(end);
    }

    public PointF Start()
    {
        return _start;
    }

    public void SetStart(PointF start)
    {
        _start = start;
    }

    public PointF End()
    {
        return _end;
    }

    public void SetEnd(PointF end)
    {
        _end = end;
    }
}
