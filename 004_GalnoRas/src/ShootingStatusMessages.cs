/*
 * Stores a static lookup of two messages keyed 0 and 1 that tell whether shooting is possible
 * without focus; the field is hidden from the debugger.
 */
using System.Collections.Generic;

internal sealed class ShootingStatusMessages : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> messages = new System.Collections.Generic.Dictionary<int, string> {{ 0, "Shooting not possible without focus" }, { 1, "Shooting possible without focus" }};
}
