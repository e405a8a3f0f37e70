/*
 * Holds a private static lookup from the integer states 0 and 1 to the names "Disable" and
 * "Enable".
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class EnableStateMap : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>
    {
        { 0, "Disable" },
        { 1, "Enable" }
    };
}
