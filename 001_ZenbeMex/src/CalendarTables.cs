/*
 * Keeps cumulative days-before-month tables for common and leap years, plus a struct of unsigned
 * date and time parts with a separate sign flag.
 */
using System.Diagnostics;

internal static class CalendarTables
{
    /// <summary>
    /// Entry i is the days before month i+1; for example, entry 2 is 59, so March 1 is day-of-year
    /// index 59, and entry 12 gives the year length.
    /// </summary>
    private static readonly int[] s_DaysToMonth = new int[13]
    {
        0,
        31,
        59,
        90,
        120,
        151,
        181,
        212,
        243,
        273,
        304,
        334,
        365
    };

    /// <summary>
    /// Matches the common table through February and is one higher from entry 2 on, giving 366 at
    /// the end.
    /// </summary>
    private static readonly int[] s_DaysToMonthLeap = new int[13]
    {
        0,
        31,
        60,
        91,
        121,
        152,
        182,
        213,
        244,
        274,
        305,
        335,
        366
    };

    /// <summary>
    /// The parts are unsigned magnitudes, so IsNegative alone carries the sign.
    /// </summary>
    private struct DateParts
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint Years;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint Months;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint Days;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint Hours;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint Minutes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsNegative;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint Seconds;
    }
}
