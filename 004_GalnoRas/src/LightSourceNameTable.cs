/*
 * Maps integer light-source codes to display names through a static lookup table.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class LightSourceNameTable : EnumValueInterpreter3<int>
{
    /// <summary>
    /// The table has gaps: codes 5 to 8 and 25 to 254 have no entry, and 255 is the last key. The
    /// attribute hides the table from debugger variable views.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> lightSourceNames = new Dictionary<int, string>
    {
        { 0, "Unknown" },
        { 1, "Daylight" },
        { 2, "Fluorescent" },
        { 3, "Tungsten (incandescent light)" },
        { 4, "Flash" },
        { 9, "Fine weather" },
        { 10, "Cloudy weather" },
        { 11, "Shade" },
        { 12, "Daylight fluorescent (D 5700-7100K)" },
        { 13, "Day white fluorescent (N 4600-5500K)" },
        { 14, "Cool white fluorescent (W 3800-4500K)" },
        { 15, "White fluorescent (WW 3250-3800K)" },
        { 16, "Warm white fluorescent (L 2600-3250K)" },
        { 17, "Standard light A" },
        { 18, "Standard light B" },
        { 19, "Standard light C" },
        { 20, "D55" },
        { 21, "D65" },
        { 22, "D75" },
        { 23, "D50" },
        { 24, "ISO studio tungsten" },
        { 255, "Other light source" }
    };
}
