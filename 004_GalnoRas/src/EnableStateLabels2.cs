/*
 * Maps the int codes 0 and 1 to the labels "Disable" and "Enable" for an enum value interpreter.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class EnableStateLabels2 : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        { 0, "Disable" },
        { 1, "Enable" },
    };
}
