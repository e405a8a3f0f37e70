using SelneNo;
using Aspose.Rendering;

/// <summary>
/// Drawing helper class to implement path figure drawing.
/// </summary>
internal static class PathFigureRenderer
{
    /// <summary>
    /// Draws the specified figure path.
    /// </summary>
    /// <param name="path">Figure path.</param>
    /// <param name="pen">Pen.</param>
    /// <param name="brush">Brush.</param>
    /// <param name="canvas">Current graphics.</param>
    /// <param name="fillMode">Fill mode.</param>
    public static void DrawFigure(
        GarmenixPathFigure path,
        Pen pen,
        Brush brush,
        GarmenixCanvas canvas,
        FillMode fillMode)
    {
        // Each figure gets its own path node carrying the fill mode, pen and brush, which is then
        // added to the canvas.
        GarmenixPath pathToRender = new GarmenixPath();
        pathToRender.SetFillMode(GdiConversions.ToGdiFillMode(fillMode));

        // A null pen leaves the path without an outline, and a null brush leaves it unfilled.
        if (pen != null)
        {
            pathToRender.SetLinePen(DrawingTypeConverter.FromImagingPen(pen));
        }

        if (brush != null)
        {
            pathToRender.SetFillBrush(BrushConverter2.FromImagingBrush(brush));
        }

        pathToRender.AddChild(path);
        canvas.AddChild(pathToRender);
    }

    public static void StrokeFigure(
        GarmenixPathFigure path,
        Pen pen,
        GarmenixCanvas canvas)
    {
        // Stroke only: no brush is given, so the fill mode has no visible effect.
        PathFigureRenderer.DrawFigure(path, pen, null, canvas, FillMode.Alternate);
    }

    public static void FillFigure(
        GarmenixPathFigure path,
        Brush brush,
        GarmenixCanvas canvas)
    {
        // Fill only, with the alternate fill rule.
        PathFigureRenderer.DrawFigure(path, null, brush, canvas, FillMode.Alternate);
    }
}
