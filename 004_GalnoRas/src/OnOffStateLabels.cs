/*
 * Maps the integer states 0, 1 and 2 to the labels Off, On(1) and On(2).
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class OnOffStateLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        { 0, "Off" },
        { 1, "On(1)" },
        { 2, "On(2)" }
    };
}
