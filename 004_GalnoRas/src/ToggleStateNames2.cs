/*
 * Gives display names to the two integer toggle states, 0 as "Disable" and 1 as "Enable".
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ToggleStateNames2 : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> stateNames = new Dictionary<int, string>
    {
        {
            0,
            "Disable"
        },
        {
            1,
            "Enable"
        }
    };
}
