/*
 * Value record with the same handle, length, status and flag prefix as DataBlock, followed by a
 * FlagState kind and two private bytes.
 */
using System.Diagnostics;

#nullable disable
internal struct StreamEntry
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public TokenKind2 Handle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint Length;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Status;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public byte Flags;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public FlagState Kind;
  /// <summary>
  /// Reserved1 and Reserved2 are private and no shown code sets them, so they only occupy space at
  /// the end of the struct.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte Reserved1;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte Reserved2;
}
