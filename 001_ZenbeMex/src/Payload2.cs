/*
 * Ties a SortKey owner and an int offset to a byte array. Copying the struct copies only the array
 * reference, so both copies share one array.
 */
using System.Diagnostics;

#nullable disable
internal struct Payload2
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public SortKey Owner;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Offset;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public byte[] Data;
}
