/// <summary>
/// Value comparison helper class.
/// </summary>
internal sealed class NearEqualCheck
{
    /// <summary>
    /// Determines whether two values are equal with eps tolerance.
    /// </summary>
    /// <param name="a">The value a.</param>
    /// <param name="b">The value b.</param>
    /// <param name="eps">The eps.</param>
    /// <returns>
    ///   <c>true</c> if values are equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsNear(double a, double b, double eps)
    {
        // Covers exact matches, including equal infinities, before the tolerance test.
        if (a == b)
            return true;

        if (a < b)
        {
            // The bound is strict: a=1, b=1.5 is near with eps 0.6 but not with eps 0.5.
            if (a > b - eps)
            {
                return true;
            }
        }
        else
            if (a < b + eps)
                return true;
        return false;
    }
}
