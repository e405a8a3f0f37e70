/*
 * Converts Stopwatch ticks to seconds as a decimal by dividing by Stopwatch.Frequency.
 */
using System.Diagnostics;

internal static class StopwatchTimer
{
    public static decimal TicksToSeconds(long ticks) => (decimal)ticks / Stopwatch.Frequency;
}
