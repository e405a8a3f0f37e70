internal sealed partial class DistanceHelper
{
    /// <summary>
    /// Squared Euclidean distance with no square root: (1,1) and (4,5) give 9 + 16 = 25.
    /// </summary>
    public static float SquaredDistance(Vector22 first, Vector22 second)
    {
        float dx = first.X - second.X;
        float dy = first.Y - second.Y;
        return dx * dx + dy * dy;
    }
}
