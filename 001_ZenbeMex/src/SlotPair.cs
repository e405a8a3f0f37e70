/*
 * Pairs an IndexKind with an IntSextet in one value record.
 */
using System.Diagnostics;

#nullable disable
internal struct SlotPair
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IndexKind First;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntSextet Second;
}
