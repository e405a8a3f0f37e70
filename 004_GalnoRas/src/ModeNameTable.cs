/*
 * Maps the integer modes 0, 1 and 2 to the names Normal, Soft and Hard.
 */
using System.Collections.Generic;

internal sealed class ModeNameTable : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> modeNames = new Dictionary<int, string>() { { 0, "Normal" }, { 1, "Soft" }, { 2, "Hard" } };
}
