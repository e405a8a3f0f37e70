/*
 * Holds a name table with the single entry 0 → "Normal", hidden from the debugger.
 */
using System.Collections.Generic;

internal sealed class StatusNameSet : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>
    {
        { 0, "Normal" }
    };
}
