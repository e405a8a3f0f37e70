/*
 * Maps the integer values 0 and 1 to the names Off and On; the table is hidden from debugger
 * views.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class OnOffSwitch : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> ItemProperties = new Dictionary<int, string>
{
    {
        0,
        "Off"
    },
    {
        1,
        "On"
    }
};
}
