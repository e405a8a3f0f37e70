/*
 * Maps control state codes 0, 1 and 2 to names that give the direct-control and main enable
 * settings of each.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ControlStateNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> StateNames = new Dictionary<int, string> { { 0, "Control-direct:disable/Main:enable" }, { 1, "Control-direct:disable/Main:disable" }, { 2, "Control-direct:enable/Main:enable" } };
}
