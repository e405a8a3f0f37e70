/*
 * Pairs a ContextHandle2 tag with an int value in one record.
 */
using System.Diagnostics;

#nullable disable
internal struct ItemRef
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public ContextHandle2 Tag;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Value;
}
