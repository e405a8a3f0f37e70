/*
 * Checks whether an ImageFormat2 value's magnitude is a power of two by halving it while it stays
 * even.
 */
using System;

internal static class PowerOfTwoHelper
{
    public static bool IsPowerOfTwo(ImageFormat2 format)
    {
        var num = Math.Abs((int)format);
        while (num > 1)
        {
            if ((num % 2) != 0)
            {
                break;
            }

            num >>= 1;
        }

        // Zero and one pass; 12 halves to 6, then 3, stops on odd and fails.
        return num <= 1;
    }
}
