internal static class FloatExtensions
{
    /// <summary>
    /// Multiplies the specified value.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">b.</param>
    /// <returns></returns>
    internal static float Multiply( this float a, float b)
    {
        return a * b;
    }

    /// <summary>
    /// Interpolates the specified from.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">b.</param>
    /// <param name="ratio">The ratio.</param>
    /// <returns></returns>
    internal static float Lerp(this float a,float b, float ratio)
    {
        // A ratio of 0 gives a and 1 gives b; ratios outside that range extrapolate.
        return a + (b - a) * ratio;
    }

    /// <summary>
    /// Sums the values weighted by the vector components.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">b.</param>
    /// <param name="c">The c.</param>
    /// <param name="m">The weights.</param>
    /// <returns></returns>
    internal static float WeightedSum( this float a, float b, float c, Vector33 m)
    {
        // Dot product of (a, b, c) with the vector, such as 1, 2, 3 with 0.5, 0.25, 0.25 giving
        // 1.75.
        return a * m.X + b * m.Y + c * m.Z;
    }
}
