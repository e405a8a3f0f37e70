/*
 * Holds a fixed table of display labels for the integer codes 0, 1 and 2, as an
 * EnumValueInterpreter3 over int.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ExposureModeLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>()
    {
        { 0, "Disable" },
        { 1, "Enable (Tv/Av)" },
        { 2, "Enable (ISO speed)" }
    };
}
