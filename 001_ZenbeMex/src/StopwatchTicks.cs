/*
 * Turns a Stopwatch tick count into seconds by dividing, in decimal, by Stopwatch.Frequency.
 */
using System.Diagnostics;

internal static class StopwatchTicks
{
    public static decimal ToSeconds(long val)
    {
        return (decimal) val/Stopwatch.Frequency;
    }
}
