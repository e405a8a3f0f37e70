/*
 * Maps enable-state codes to display labels, 0 to "Disable" and 1 to "Enable", in a static
 * dictionary hidden from debugger views.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Provides labels for enable states.
/// </summary>
internal sealed class EnableStateLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        [0] = "Disable",
        [1] = "Enable"
    };
}
