/*
 * Keeps a fixed table of display labels for integer codes 0 to 4; codes outside that range have no
 * entry.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SelectionStateLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        { 0, "Selected (constant)" },
        { 1, "All (constant)" },
        { 2, "Selected (pre-AF, focused)" },
        { 3, "Selected (focused)" },
        { 4, "Disabled" }
    };
}
