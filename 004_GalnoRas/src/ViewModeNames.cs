/*
 * Holds a fixed table that maps the integer codes 0 to 3 to display strings, for use with an
 * EnumValueInterpreter3 over int.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ViewModeNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Values = new Dictionary<int, string>()
    {
        { 0, "Tv=Main/Av=Control" },
        { 1, "Tv=Control/Av=Main" },
        { 2, "Tv=Main/Av=Main w/o lens" },
        { 3, "Tv=Control/Av=Main w/o lens" }
    };
}
