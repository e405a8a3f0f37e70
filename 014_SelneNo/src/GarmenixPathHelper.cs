using System;
using System.Drawing;
using Aspose.Rendering;

/// <summary>
/// Static helpers operating an <see cref="GarmenixPath" />.
/// </summary>
internal static class GarmenixPathHelper
{
    /// <summary>
    /// Starts a new figure unless the last one is open and empty.
    /// </summary>
    /// <param name="path">The path.</param>
    [MethodMarker]
    public static void StartFigure(GarmenixPath path)
    {
        GarmenixPathFigure lastFigure = GetLastFigure(path);
        // An open figure with no children is reused, so repeated calls do not pile up empty
        // figures.
        if (lastFigure == null || lastFigure.IsClosed() || lastFigure.ChildCount() != 0)
        {
            path.AddChild(new GarmenixPathFigure());
        }
    }

    /// <summary>
    /// Closes the last figure and starts a new one.
    /// </summary>
    /// <param name="path">The path.</param>
    [MethodMarker]
    public static void CloseFigure(GarmenixPath path)
    {
        GarmenixPathFigure lastFigure = GetLastFigure(path);
        if (lastFigure != null)
        {
            lastFigure.SetClosed(true);
        }

        // A new figure is added even when the path had no figure to close.
        path.AddChild(new GarmenixPathFigure());
    }

    /// <summary>
    /// Closes all open figures.
    /// </summary>
    /// <param name="path">The path.</param>
    [MethodMarker]
    public static void CloseAllFigures(GarmenixPath path)
    {
        if (path == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522693466));
        }

        // Nested paths are closed recursively; any child that is neither a figure nor a path
        // throws ArgumentOutOfRangeException.
        for (int i = 0; i < path.ChildCount(); i++)
        {
            GarmenixNode node = path[i];
            GarmenixPathFigure figure = node as GarmenixPathFigure;
            if (figure != null)
            {
                figure.SetClosed(true);
            }
            else
            {
                GarmenixPath subpath = node as GarmenixPath;
                if (subpath != null)
                {
                    CloseAllFigures(subpath);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(StringTable.GetString(1522693455));
                }
            }
        }
    }

    /// <summary>
    /// Gets the path figure to add segments to.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>The last open figure or a newly added one.</returns>
    public static GarmenixPathFigure GetOrCreateFigure(GarmenixPath path)
    {
        GarmenixPathFigure figure = GetLastFigure(path);

        GarmenixPathFigure result;
        if (figure == null || figure.IsClosed())
        {
            result = new GarmenixPathFigure();
            path.AddChild(result);
        }
        else
        {
            result = figure;
        }

        return result;
    }

    /// <summary>
    /// Adds new polyline segment.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="point">The point.</param>
    public static GarmenixPolyLineSegment AddLineSegment(GarmenixPath path, PointF point)
    {
        GarmenixPathFigure figure = GetOrCreateFigure(path);
        // An existing polyline is reused only when it is the figure's last child; otherwise a new
        // one is created, seeded with the point.
        GarmenixPolyLineSegment polyLineSegment = (figure.ChildCount() == 0 ? null : figure[figure.ChildCount() - 1]) as GarmenixPolyLineSegment;
        if (polyLineSegment == null)
        {
            polyLineSegment = new GarmenixPolyLineSegment();
            polyLineSegment.GetPoints().Add(point);
            figure.AddChild(polyLineSegment);
        }

        return polyLineSegment;
    }

    /// <summary>
    /// Gets the last figure in path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>The last figure, or null.</returns>
    [MethodMarker]
    public static GarmenixPathFigure GetLastFigure(GarmenixPath path)
    {
        int i = path.ChildCount() - 1;
        if (i < 0)
        {
            return null;
        }

        // Returns null when the last child is not a figure, for example when it is a nested path.
        return path[i] as GarmenixPathFigure;
    }
}
