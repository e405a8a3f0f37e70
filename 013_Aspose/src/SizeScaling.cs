using System;

internal static class SizeScaling
{
    /// <summary>
    /// Scales for zoom.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="zoom">The zoom.</param>
    /// <returns>The scaled point.</returns>
    public static Dimensions2 Scale(Dimensions2 point, Dimensions2 zoom)
    {
        // Each axis is multiplied by its own zoom factor, e.g. (10, 4) with zoom (2, 0.5) gives
        // (20, 2).
        return new Dimensions2(point.GetX() * zoom.GetX(), point.GetY() * zoom.GetY());
    }

    /// <summary>
    /// Unscales the points for zoom.
    /// </summary>
    /// <param name="zoom">The zoom.</param>
    /// <param name="readPoints">The read points.</param>
    /// <returns>The unscaled points.</returns>
    /// <exception cref="ArgumentNullException">The read points are null.</exception>
    public static Dimensions2[] ScaleAll(Dimensions2 zoom, Dimensions2[] readPoints)
    {
        if (readPoints == null)
        {
            throw new ArgumentNullException("readPoints");
        }

        Dimensions2[] pointsF = new Dimensions2[readPoints.Length];
        for (int i = 0; i < readPoints.Length; i++)
        {
            pointsF[i] = UnscaleForZoom(readPoints[i], zoom);
        }

        return pointsF;
    }

    /// <summary>
    /// Unscales for zoom.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="zoom">The zoom.</param>
    /// <returns>The unscaled point.</returns>
    private static Dimensions2 UnscaleForZoom(Dimensions2 point, Dimensions2 zoom)
    {
        // The division by the zoom components has no guard, so a zero zoom factor reaches the
        // division unchecked, e.g. (20, 2) with zoom (2, 0.5) gives (10, 4).
        return new Dimensions2(point.GetX() / zoom.GetX(), point.GetY() / zoom.GetY());
    }
}
