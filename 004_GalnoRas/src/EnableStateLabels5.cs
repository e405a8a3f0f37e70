/*
 * Holds a fixed label table for integer states, mapping 0 to "Disable" and 1 to "Enable".
 */
using System.Collections.Generic;

#pragma warning disable
internal sealed class EnableStateLabels5 : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>()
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
