/*
 * Maps the integer autofocus point values 0, 1 and 2 to display labels for an enum value
 * interpreter.
 */
using System.Collections.Generic;
using System.Diagnostics;

sealed class AutoFocusPointLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly Dictionary<int, string> labels = new Dictionary<int, string>()
    {
        { 0, "Auto" },
        { 1, "Initial AF point selected" },
        { 2, "Manual AF point" }
    };
}
