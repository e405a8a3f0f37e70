/*
 * Maps the value -1 to the label "Off" in a static dictionary for this interpreter.
 */
using System.Collections.Generic;

internal sealed class DisplayLabels : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Cache = new Dictionary<int, string>
    {
        { -1, "Off" }
    };
}
