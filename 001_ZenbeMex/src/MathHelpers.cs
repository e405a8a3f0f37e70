/// <summary>
/// Arithmetic helper.
/// </summary>
internal static class MathHelpers
{
    /// <summary>
    /// Returns the greatest.
    /// </summary>
    public static double Max(double d, double e, double x)
    { return System.Math.Max(d, System.Math.Max(e, x)); }
    /// <summary>
    /// Returns the greatest.
    /// </summary>
    public static int Max(int d, int e, int x)
    { return System.Math.Max(d, System.Math.Max(e, x)); }
    /// <summary>
    /// Pairs are compared first: Max(1, 5, 3, 2) is Max(5, 3) = 5.
    /// </summary>
    public static double Max(double d, double e, double x, double y)
    { return System.Math.Max(System.Math.Max(d, e), System.Math.Max(x, y)); }
    /// <summary>
    /// Returns the lowest.
    /// </summary>
    public static double Min(double d, double e, double x)
    { return System.Math.Min(d, System.Math.Min(e, x)); }
    /// <summary>
    /// Returns the lowest.
    /// </summary>
    public static int Min(int d, int e, int x)
    { return System.Math.Min(d, System.Math.Min(e, x)); }
}
