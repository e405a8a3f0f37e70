/*
 * Halves the absolute value while it stays even. 8 passes, 6 stops at 3 and fails, and 0 and 1
 * pass.
 */
using System;
internal static class PowerOfTwoExtensions
{
    public static bool IsPowerOfTwo(this ImageFormat5 value)
    {
        int num = Math.Abs((int)value);
        while (num > 1)
        {
            if (num % 2 != 0)
            {
                break;
            }
            num >>= 1;
        }
        return num <= 1;
    }
}
