using System;
using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Scales the points of the hosted elements into the unit box of a region and fills that region.
/// </summary>
internal sealed class TileRenderer4 : ElementHost
{
    /// <summary>
    /// Normalizes the element points against the given bounds and fills the bounds.
    /// </summary>
    /// <param name="bounds">A boundaries of the drawing.</param>
    public void Render(Rectangle bounds)
    {
        // Points must be normalized before the fill, since the fill reads them.
        NormalizeElements(bounds);
        RunWithoutContext(new ProcessCallback(() => GetContext().FillRect(bounds)));
    }

    private void NormalizeElements(Rectangle drawingBound)
    {
        RectangleF relativeBounds = ToRelativeBounds(drawingBound);
        ForEachElement(new Action<TriangleRecord>(triangle => NormalizeTriangle(triangle, relativeBounds)));
    }

    private void NormalizeTriangle(TriangleRecord triangle, RectangleF bounds)
    {
        triangle.SetPointsF(NormalizePoints(triangle.GetPointsF(), bounds));
    }

    private PointF[] NormalizePoints(IEnumerable<PointF> points, RectangleF bounds)
    {
        List<PointF> result = new List<PointF>();
        foreach (PointF point in points)
        {
            result.Add(NormalizePoint(point, bounds));
        }

        return result.ToArray();
    }

    private PointF NormalizePoint(PointF point, RectangleF bounds)
    {
        float x = Normalize(point.X, bounds.X, bounds.Right, bounds.Width);
        return new PointF(x, Normalize(point.Y, bounds.Y, bounds.Bottom, bounds.Height));
    }

    /// <summary>
    /// Clamps to [0,1]: below min gives 0, above max gives 1, otherwise the fraction of size. For
    /// min 2, size 4 and value 3 this is 0.25. A zero size with value equal to min gives 0.
    /// </summary>
    private float Normalize(float value, float min, float max, float size)
    {
        if (value < min)
        {
            return 0f;
        }

        if (value > max)
        {
            return 1f;
        }

        return size == 0f ? 0f : (value - min) / size;
    }

    /// <summary>
    /// Turns device pixels into inches by dividing by DPI. At 96 DPI a 192-pixel width becomes 2.
    /// </summary>
    private RectangleF ToRelativeBounds(Rectangle drawingBound)
    {
        float xMultiplier = 1.0f / GetContext().GetDpiX();
        float yMultiplier = 1.0f / GetContext().GetDpiY();
        return new RectangleF(drawingBound.X * xMultiplier,
            drawingBound.Y * yMultiplier,
            drawingBound.Width * xMultiplier,
            drawingBound.Height * yMultiplier);
    }
}
