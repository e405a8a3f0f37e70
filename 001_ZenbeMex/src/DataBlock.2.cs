/*
 * Value record that pairs a handle, length and status header with a flag byte and a width. The
 * private Reserved fields keep the public fields at fixed relative positions.
 */
using System.Diagnostics;

#nullable disable
internal struct DataBlock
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
  /// The three Reserved bytes after the one-byte Flags let Width start four bytes after Flags.
  /// Removing or reordering them shifts Width.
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
  /// Reserved4 pads the struct after the two-byte Width.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ushort Reserved4;
}
