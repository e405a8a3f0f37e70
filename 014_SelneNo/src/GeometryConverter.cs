using System;
using SelneNo;

[ApiAttribute]
internal static class GeometryConverter
{
    /// <summary>
    /// Converts the <see cref="RectangleF" /> instance
    /// to the <see cref="Rectangle" /> using the specified rounding mode.
    /// </summary>
    /// <param name="original">The original instance.</param>
    /// <param name="roundingMode">The rounding mode.</param>
    /// <returns>The converted instance.</returns>
    [ApiAttribute]
    public static Rectangle RoundToRectangle(RectangleF original, MidpointRounding roundingMode)
    {
        // Each field is rounded on its own, so the right edge can differ from rounding X + Width.
        // Example with ToEven: X = 0.5 and Width = 0.5 both give 0, while the edge 1.0 would stay
        // 1.
        return new Rectangle
                   {
                       X = (int)Math.Round(original.X, roundingMode), 
                       Y = (int)Math.Round(original.Y, roundingMode), 
                       Width = (int)Math.Round(original.Width, roundingMode),
                       Height = (int)Math.Round(original.Height, roundingMode) 
                   };
    }

    /// <summary>
    /// Converts the <see cref="PointF" /> instance to the <see cref="Point" />.
    /// </summary>
    /// <param name="original">The original instance.</param>
    /// <returns>The converted instance.</returns>
    public static SelneNo.Point RoundToPoint(SelneNo.PointF original)
    {
        // Math.Round without a mode uses banker's rounding: 2.5 becomes 2 and 3.5 becomes 4.
        return new SelneNo.Point(
            (int)Math.Round(original.X), (int)Math.Round(original.Y));
    }

    /// <summary>
    /// Converts the <see cref="PointF" /> instance array to the <see cref="Point" /> array.
    /// </summary>
    /// <param name="original">The original instance.</param>
    /// <param name="skip">Number of items to skip in the beginning.</param>
    /// <returns>The converted instances.</returns>
    public static SelneNo.Point[] RoundToPoints(SelneNo.PointF[] original, int skip)
    {
        // skip must lie between 0 and the array length; a larger skip gives a negative size and
        // throws. Example: 5 points with skip 2 give 3 points from indices 2 to 4.
        SelneNo.Point[] point = new SelneNo.Point[original.Length - skip];
        int index = 0;
        for (int i = skip; i < original.Length; i++)
        {
            PointF topoint = original[i];
            point[index++] = new SelneNo.Point(
                (int)Math.Round(topoint.X),
                (int)Math.Round(topoint.Y));
        }

        return point;
    }

    /// <summary>
    /// Converts the <see cref="Point" /> instance to the <see cref="PointF" />.
    /// </summary>
    /// <param name="original">The original instance.</param>
    /// <returns>The converted instance.</returns>
    public static SelneNo.PointF ToPointF(Point original)
    {
        return new PointF(original.X, original.Y);
    }

    /// <summary>
    /// Converts the <see cref="Point" /> instance array to the <see cref="PointF" /> array.
    /// </summary>
    /// <param name="original">The original instance.</param>
    /// <returns>The converted instances.</returns>
    public static SelneNo.PointF[] ToPointFArray(Point[] original)
    {
        PointF[] result = new PointF[original.Length];

        int index = 0;
        foreach (var point in original)
            result[index++] = new PointF(point.X, point.Y);
        return result;
    }

    public static SelneNo.PointF[][] ToPointFJaggedArray(Point[][] original)
    {
        SelneNo.PointF[][] result = new PointF[original.Length][];

        int index = 0;
        // Each inner array is converted on its own, and a null inner array throws.
        foreach (var points in original)
            result[index++] = ToPointFArray(points);
        return result;
    }
}
