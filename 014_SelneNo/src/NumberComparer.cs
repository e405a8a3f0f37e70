internal sealed class NumberComparer
{
    /// <summary>
    /// Returns true if the values are equal or differ by less than the tolerance.
    /// </summary>
    /// <param name="left">The left value.</param>
    /// <param name="right">The right value.</param>
    /// <param name="epsilon">The tolerance (epsilon).</param>
    /// <returns>Returns true if values are equal within the tolerance.</returns>
    public static bool IsWithinTolerance(double left, double right, double epsilon)
    {
        // Exact equality is tested first, so equal values match even when epsilon is zero.
        if (left == right)
        {
            return true;
        }

        // Tolerance is exclusive: with epsilon 0.1, 1.0 and 1.1 are not equal, while 1.0 and 1.05
        // are.
        if (left > right)
        {
            return left < right + epsilon;
        }

        return left > right - epsilon;
    }
}
