internal static partial class GeometryHelper3
{
    /// <summary>
    /// Gives the Euclidean distance, so (0,0) to (3,4) gives 5; the root is taken in double.
    /// </summary>
    [MethodMarker]
    public static float Distance(System.Drawing.PointF first, System.Drawing.PointF second)
    {
        float deltaX = first.X - second.X;
        float deltaY = first.Y - second.Y;
        return (float)System.Math.Sqrt((double)(deltaX * deltaX + deltaY * deltaY));
    }

    /// <summary>
    /// Returns the distance from Location to (Right, Bottom), so a 3×4 rectangle gives 5.
    /// </summary>
    [MethodMarker]
    public static float Diagonal(System.Drawing.RectangleF rectangle)
    {
        return Distance(rectangle.Location, new System.Drawing.PointF(rectangle.Right, rectangle.Bottom));
    }
}
