/*
 * Holds a fixed lookup from the integer values 0 and 1 to readable labels, kept in a private
 * static dictionary on an interpreter for int-valued enum options.
 */
using System.Collections.Generic;
using System.Diagnostics;

#pragma warning disable CS1591 // Avoid missing XML comment

internal sealed class AutoAdjustOptions : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Display names by value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> displayNames = new Dictionary<int, string>()
    {
        { 0, $"Disable (LCD auto adjust)"},
        { 1, $"Enable (simulates exposure)"}
    };
}
#pragma warning restore CS1591 // Avoid missing XML comment
