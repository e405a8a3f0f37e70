/*
 * Maps the integer codes 0, 1 and 2 to color space names in a private static lookup table.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <exclude/>
internal sealed class ColorimetryInfo : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> ColorSpaces = new Dictionary<int, string>
    {
        { 0, "BT.709" },
        { 1, "BT.2020" },  
        { 2, "CinemaGamut" },
    };
}
