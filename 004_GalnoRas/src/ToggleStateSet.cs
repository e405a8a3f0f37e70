/*
 * Maps toggle state numbers to names, with 0 as "Disable" and 1 as "Enable".
 */
using System.Collections.Generic;
using System.Diagnostics;

#nullable enable
internal sealed class ToggleStateSet : EnumValueInterpreter3<int>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly Dictionary<int, string> stateNames = new Dictionary<int, string>()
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
