/*
 * Keeps a private static table that names brightness level 0 "Normal" and level 1 "Brighter",
 * hidden from debugger views.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class BrightnessLevels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> levelNames = new Dictionary<int, string>
    {
        { 0, "Normal" },
        { 1, "Brighter" }
    };
}
