/*
 * Pairs toggle codes 0, 1 and 2 with their display names in a static lookup table for value
 * interpretation.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Toggle mode values.
/// </summary>
internal sealed class ToggleMode : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> values = new Dictionary<int, string>() { { 0, "Disable" }, { 1, "Enable" }, { 2, "Enable: Down with Set" } };
}
