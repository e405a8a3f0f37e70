using System.Drawing;
using System.Linq;

#pragma warning disable 1591

internal abstract class SeriesBase : OperationBase
{
    /// <summary>Must convert the passed source points into the points stored in the figure.</summary>
    protected abstract PointF[] TransformPoints(ItemList<PointF> sourcePoints);

    protected SeriesBase(LayoutKind layout, BlockSource source, int strokeColor) : base(layout, source, strokeColor)
    {
    }

    /// <summary>Expects a list of floats. Converts them into PointF's and passes them to TransformPoints().</summary>
    protected override void WriteValues(ItemList<float> points)
    {
        // Record the points into a managed PointF array.
        PointF[] path = new System.Drawing.PointF[points.GetCount() / 2];
        // An odd trailing float is dropped because the point count is rounded down, so 5 floats
        // give 2 points.
        for (int i = 0; i < path.Length; i++)
        {
            path[i] = new System.Drawing.PointF(points[2 * i], points[2 * i + 1]);
        }
        // The raw points go to the recorder buffer before the figure receives its transformed
        // copy.
        GetTarget().GetRecorder().GetBuffer().AddPoints(path);
        GetLastFigure().SetPoints(TransformPoints((ItemList<PointF>)path));
        // The next segment always starts at the last point of the path.
        GetTarget().GetSeries().SetCurrentPoint(path[path.Length - 1]);
    }

    /// <summary>
    /// Returns the last figure of the current path, appending an empty one first when the geometry
    /// has no figures.
    /// </summary>
    private PathFigure GetLastFigure()
    {
        SeriesHolder series = GetTarget().GetSeries();
        PathFigure figure = series.GetCurrentPath().GetGeometry().GetFigures().LastOrDefault();

        if (figure == null)
        {
            figure = new PathFigure();
            series.GetCurrentPath().GetGeometry().GetFigures().Add(figure);
        }

        return figure;
    }
}
