/*
 * Keeps a fixed table giving the labels Off, Auto and On for 0, 1 and 2.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class StateLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Labels = new Dictionary<int, string>
   {
        { 0, "Off" },
        { 1, "Auto" },
        { 2, "On" },
    };
}
