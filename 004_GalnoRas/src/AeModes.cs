/*
 * Maps auto-exposure mode codes 0 through 4 to display labels, held in a static dictionary that
 * the debugger hides from its variable views.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class AeModes : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Values = new Dictionary<int, string>
    {
        { 0, "Normal AE" },
        { 1, "Exposure Compensation" },
        { 2, "AE Lock" },
        { 3, "AE Lock + Exposure Comp." },
        { 4, "No AE" }
    };
}
