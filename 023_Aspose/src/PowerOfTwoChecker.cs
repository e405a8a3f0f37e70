using System;

/// <summary>
/// Class holding useful math routines.
/// </summary>
internal static class PowerOfTwoChecker
{
    /// <summary>
    /// Determine power of two.
    /// </summary>
    /// <param name="value">Value to check for.</param>
    /// <returns>True if number is power of two.</returns>
    public static bool IsPowerOfTwo(ImageFormat2 value)
    {
        // Only the low 32 bits are kept, and Math.Abs throws OverflowException when they equal
        // int.MinValue.
        int number = Math.Abs((int)(ulong)value);
        for (; number > 1; number >>= 1)
        {
            if (number % 2 != 0)
            {
                break;
            }
        }

        // 8 halves down to 1 and yields true; 12 stops at 3 and yields false. 0 and 1 also yield
        // true.
        return number <= 1;
    }
}
