/*
 * CeilLog2 returns the smallest k for which TimesSixteen(k), that is 16 << k, is at least the
 * value.
 */
using System.Runtime.CompilerServices;

internal static class BitMath
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static int CeilLog2(int value)
    {
        // Value must be at least 1; the shifts then count the bits of (value - 1) >> 4, so 33
        // gives 2 (16 << 2 = 64) and 16 gives 0.
        uint remaining = (uint)(value - 1) >> 4;
        int log = 0;
        if (remaining > 65535u)
        {
            remaining >>= 16;
            log = 16;
        }
        if (remaining > 255u)
        {
            remaining >>= 8;
            log += 8;
        }
        if (remaining > 15u)
        {
            remaining >>= 4;
            log += 4;
        }
        if (remaining > 3u)
        {
            remaining >>= 2;
            log += 2;
        }
        if (remaining > 1u)
        {
            remaining >>= 1;
            log++;
        }
        return log + (int)remaining;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static int TimesSixteen(int exponent)
    {
        return 16 << exponent;
    }
}
