using System;
using ZenviNor;

internal static class PointScaler
{
    /// <summary>
    /// Scales the back.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="size">The size.</param>
    /// <returns></returns>
    public static PointF ScalePoint(PointF point, Size size)
    {
        // Each coordinate is multiplied by the matching dimension, so (0.5, 0.25) with a 200×80
        // size gives (100, 20). This undoes NormalizePoint.
        return new PointF(point.X * size.Width, point.Y * size.Height);
    }

    /// <summary>
    /// Scales the points down by the size.
    /// </summary>
    /// <param name="size">The size.</param>
    /// <param name="point">The point.</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentNullException">上下文对象为null</exception>
    public static PointF[] ScalePoints(Size size, PointF[] point)
    {
        if (point == null)
        {
            // The message string is passed as the parameter name, which is how
            // ArgumentNullException uses its single-string constructor.
            throw new ArgumentNullException("上下文对象为null");
        }

        var newPoints = new PointF[point.Length];
        // Output keeps the input order and length. An empty array gives an empty result.
        for (int i = 0; i < point.Length; i++)
        {
            newPoints[i] = NormalizePoint(point[i], size);
        }

        return newPoints;
    }

    /// <summary>
    /// Scales the specified point.
    /// </summary>
    /// <param name="pointf">The point.</param>
    /// <param name="size">The size.</param>
    /// <returns></returns>
    private static PointF NormalizePoint(PointF pointf, Size size)
    {
        // Integer dimensions become floats here, so a zero width or height gives Infinity or NaN,
        // not an exception.
        return new PointF(pointf.X / size.Width, pointf.Y / size.Height);
    }
}
