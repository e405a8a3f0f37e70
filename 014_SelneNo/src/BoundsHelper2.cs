using System;
using System.Drawing;

/// <summary>
/// Provides methods to work with bounds.
/// </summary>
internal static class BoundsHelper2
{
    /// <summary>
    /// Returns the bounds of the points.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <returns>Accumulated bounds.</returns>
    public static BoundsAccumulator ComputeBounds(PointF[] points)
    {
        // An empty array returns the initial state, with MinPoint at float.MaxValue and MaxPoint
        // at float.MinValue.
        BoundsAccumulator accumulator = new BoundsAccumulator();
        foreach (PointF point in points)
        {
            accumulator.Include(point);
        }

        return accumulator;
    }

    /// <summary>
    /// Intersects specified bounds with the bounds of a source shape.
    /// </summary>
    /// <param name="shape">Source shape.</param>
    /// <param name="maxBounds">RectangleF of max possible bounds.</param>
    /// <returns>Result shape.</returns>
    public static CompositeShape IntersectBounds(CompositeShape shape, RectangleF maxBounds)
    {
        PointF min = new PointF(float.MaxValue, float.MaxValue);
        PointF max = new PointF(float.MinValue, float.MinValue);
        shape.ExpandBounds(ref min, ref max, null);
        // The shape bounds are offset by the maxBounds origin, and each size is capped by
        // maxBounds. For example, bounds (10, 10, 50, 40) with maxBounds (5, 5, 30, 100) give (15,
        // 15, 30, 40).
        RectangleF bounds = new RectangleF(min.X, min.Y, max.X - min.X, max.Y - min.Y);
        return CompositeShape.FromRectangle(
            new RectangleF(
            bounds.X + maxBounds.X,
            bounds.Y + maxBounds.Y,
            Math.Min(bounds.Width, maxBounds.Width),
            Math.Min(bounds.Height, maxBounds.Height)));
    }

    /// <summary>
    /// Accumulates the minimum and maximum of a set of points.
    /// </summary>
    internal sealed class BoundsAccumulator
    {
        public PointF MaxPoint = new PointF(float.MinValue, float.MinValue);

        public PointF MinPoint = new PointF(float.MaxValue, float.MaxValue);

        public BoundsAccumulator()
        {
        }

        public void Include(PointF point)
        {
            // Each axis is tracked on its own, so MinPoint and MaxPoint may combine coordinates
            // from different points.
            MinPoint.X = Math.Min(MinPoint.X, point.X);
            MinPoint.Y = Math.Min(MinPoint.Y, point.Y);
            MaxPoint.X = Math.Max(MaxPoint.X, point.X);
            MaxPoint.Y = Math.Max(MaxPoint.Y, point.Y);
        }
    }
}
