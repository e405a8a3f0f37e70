/*
 * Supplies the labels "Off" for 0 and "On" for 1 to an integer enum-value interpreter.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ToggleLabels3 : EnumValueInterpreter3<int> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>(){{ 0, "Off" }, { 1, "On" }};
}
