/*
 * Folds each run of non-empty point paths in a figure into the first path of that run: later
 * paths' points are appended to it and those paths are queued, a Bezier segment ends the run, and
 * RebuildAfterChange drops the queued paths from the figure. Visit(PathFigure) must run first,
 * because it creates the queue.
 */
using System.Collections.Generic;

/// <summary>
/// Merges consecutive point paths of a figure into the first one.
/// </summary>
internal sealed class MergeTracker : IAnnotationSink
{
    private PointPath current;
    private List<PointPath> merged;

    public static void Register(PathBuilder builder)
    {
        var tracker = new MergeTracker();
        builder.Paint(tracker);
    }

    void IAnnotationSink.Visit(PathFigure figure)
    {
        current = null;
        merged = new List<PointPath>();
    }

    void IAnnotationSink.RebuildAfterChange(PathFigure figure)
    {
        if (current != null)
        {
            current.RemoveRedundantPoints(false);
        }
        foreach (PointPath path in merged)
        {
            figure.GetElements().Remove(path);
        }
    }

    void IAnnotationSink.Visit(PointPath path)
    {
        if (path.GetPoints().GetCount() == 0)
        {
            // Empty paths are neither merged nor removed.
            return;
        }
        if (current == null)
        {
            current = path;
            return;
        }
        current.GetPoints().AddRange(path.GetPoints());
        merged.Add(path);
    }

    void IAnnotationSink.Visit(BezierSegment segment)
    {
        if (current != null)
        {
            current.RemoveRedundantPoints(false);
            current = null;
        }
    }
}
