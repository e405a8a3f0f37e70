/*
 * Value record with the same header, flag and reserved prefix as DataBlock, ending in a width and
 * a height.
 */
using System.Diagnostics;

#nullable disable
internal struct FrameHeader
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public TokenKind2 Handle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint Length;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Status;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public byte Flags;
  /// <summary>
  /// Reserved1 to Reserved3 fill the three bytes after Flags so that Width starts four bytes after
  /// Flags.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte Reserved1;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte Reserved2;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte Reserved3;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public short Width;
  /// <summary>
  /// Height sits directly after Width, two bytes further on.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public short Height;
}
