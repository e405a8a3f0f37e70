/*
 * Maps integer enable states to display names: 0 gives Disable and 1 gives Enable.
 */
using System.Collections.Generic;
using System.Diagnostics;

#nullable disable

internal sealed class EnableStateLookup : EnumValueInterpreter3<int>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly Dictionary<int, string> names = new Dictionary<int, string>()
  {
    { 0, "Disable" },
    { 1, "Enable" }
  };
}
