/*
 * Struct that pairs two Alignment3 values in declared order.
 */
using System.Diagnostics;

internal struct NativePairRecord
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public Alignment3 FirstItem;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public Alignment3 SecondItem;
}
