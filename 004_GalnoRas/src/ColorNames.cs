/*
 * Maps the integer codes 0 to 4 to color names, from "None" to "Green", for an enum-value
 * interpreter over int.
 */
using System.Collections.Generic;

internal sealed class ColorNames : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>()
    {
        { 0, "None" },
        { 1, "Yellow" },
        { 2, "Orange" },
        { 3, "Red" },
        { 4, "Green" }
    };
}
