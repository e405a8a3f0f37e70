/*
 * Maps integer 0 to "Disable" and 1 to "Enable", with the table hidden from debugger views.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SwitchStateNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string> {
        { 0, "Disable" },
        { 1, "Enable" }
    };
}
