/*
 * A static table maps the integer 0 to "Off" and 60 to "On" for this interpreter.
 */
using System.Collections.Generic;

internal sealed class OnOffValueInterpreter : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> valueNames = new Dictionary<int, string>()
    {
        {0, "Off"},
        {60, "On"}
    };
}
