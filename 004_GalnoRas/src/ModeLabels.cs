/*
 * Holds a fixed table mapping integer codes 0 through 4 to text labels for what a control is
 * assigned to, hidden from the debugger's variable view.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ModeLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> FocusDescriptions = new Dictionary<int, string>
    {
        {0,    "Exposure comp/Aperture"},
        {1,    "AF point selection"},
        {2,    "ISO speed"},
        {3,    "AF point selection swapped with Exposure comp"},
        {4,    "ISO speed swapped with Exposure comp"},
    };
}
