/*
 * Names integer states through a static table: 0 is "Disable" and 1 is "Enable".
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class StateNameMap : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>() { { 0, "Disable" }, { 1, "Enable" } };
}
