/*
 * Maps integer switch values to display names: 0 gives "Enable" and 1 gives "Disable"; no other
 * keys are defined.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SwitchStateNames2 : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> descriptionsDictionary = new Dictionary<int, string>()
    {
          { 0, "Enable" },
          { 1, "Disable" }
    };
}
