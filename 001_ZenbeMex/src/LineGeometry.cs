using System.Drawing;
using ZenbeMex.Drawing;

internal static class LineGeometry
{
    /// <summary>
    /// Gets the start and end points on the left and right edges of the bounds.
    /// </summary>
    /// <param name="source">Source of the bounds.</param>
    internal static PointF[] GetEndpoints(GradientSource source)
    {
        // The y value is half the bounds height, measured from 0 and not from Top. For example,
        // Top 10 and Bottom 30 give y = 10, not 20.
        RectangleF bounds = source.dspv();
        float left = bounds.Left;
        bounds = source.dspv();
        float right = bounds.Right;
        bounds = source.dspv();
        float bottom = bounds.Bottom;
        bounds = source.dspv();
        float startY = (bottom - bounds.Top) / 2f;
        float endY = startY;

        return new PointF[] { new PointF(left, startY), new PointF(right, endY) };
    }

    /// <summary>
    /// Gets the start point.
    /// </summary>
    /// <param name="source">Source of the bounds.</param>
    internal static PointF GetStartPoint(GradientSource source)
    {
        // Each call computes both endpoints again.
        return GetEndpoints(source)[0];
    }

    /// <summary>
    /// Gets the end point.
    /// </summary>
    /// <param name="source">Source of the bounds.</param>
    internal static PointF GetEndPoint(GradientSource source)
    {
        return GetEndpoints(source)[1];
    }
}
