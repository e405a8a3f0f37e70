/*
 * Holds a fixed table from the integer codes 0 to 3 to display text for an auto-focus area
 * setting, some entries giving different wording per camera model in one string.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class AutoFocusAreaNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>
    {
        { 0, "Disable" },
        { 1, "Enable (5D Mark II) Enable (left/right Assist AF points)(1Ds Mark III) Left/right AF points (other models)" },
        { 2, "Enable (surrounding Assist AF points)(1Ds Mark III) Surrounding AF points(other models)" },
        { 3, "All 45 points area" }
    };
}
