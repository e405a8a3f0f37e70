/*
 * Defines an int-based interpreter whose private table maps 0 to "Enable" and 1 to "Disable".
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ToggleState2 : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> _boolModes = new Dictionary<int, string>
    {
        { 0, "Enable" },
        { 1, "Disable" }
    };
}
