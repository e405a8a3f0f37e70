/// <summary>
/// Arithmetic helper.
/// </summary>
internal static class MathHelpers
{
    /// <summary>
    /// Returns the greatest.
    /// </summary>
    public static double Max(double first, double second, double third)
    { return System.Math.Max(first, System.Math.Max(second, third)); }
    /// <summary>
    /// Returns the greatest.
    /// </summary>
    public static int Max(int first, int second, int third)
    { return System.Math.Max(first, System.Math.Max(second, third)); }
    /// <summary>
    /// Pairs are compared first: Max(1, 5, 3, 2) is Max(5, 3) = 5.
    /// </summary>
    public static double Max(double first, double second, double third, double fourth)
    { return System.Math.Max(System.Math.Max(first, second), System.Math.Max(third, fourth)); }
    /// <summary>
    /// Returns the lowest.
    /// </summary>
    public static double Min(double first, double second, double third)
    { return System.Math.Min(first, System.Math.Min(second, third)); }
    /// <summary>
    /// Returns the lowest.
    /// </summary>
    public static int Min(int first, int second, int third)
    { return System.Math.Min(first, System.Math.Min(second, third)); }
}
