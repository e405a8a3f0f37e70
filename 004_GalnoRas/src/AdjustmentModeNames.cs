/*
 * Holds a static table mapping integer mode codes 0, 1 and 2 to readable names, hidden from the
 * debugger's variable view.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class AdjustmentModeNames : EnumValueInterpreter3<int>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly Dictionary<int, string> _modeNames = new Dictionary<int, string>()
  {
    {
      0,
      "Disable"
    },
    {
      1,
      "Adjust all by the same amount"
    },
    {
      2,
      "Adjust by lens"
    }
  };
}
