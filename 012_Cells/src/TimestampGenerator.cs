/*
 * Returns the current UTC tick count scaled by a static multiplier, which starts at 100.
 */
using System;

internal sealed class TimestampGenerator
{
    private static long Multiplier = 100L;

    public static long NextTimestamp()
    {
        return DateTime.UtcNow.Ticks * Multiplier;
    }
}
