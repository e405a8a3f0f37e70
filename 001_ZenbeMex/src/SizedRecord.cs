/*
 * Header-only record of a handle, unsigned length and status, the same leading fields that
 * DataBlock and FrameHeader start with.
 */
using System.Diagnostics;

#nullable disable
internal struct SizedRecord
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public TokenKind2 Handle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint Length;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Status;
}
