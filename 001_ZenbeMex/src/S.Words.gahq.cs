/*
 * Like NativeFileRecord, but an ElementRef replaces the two time fields, followed by three private
 * padding bytes, a short ExtraValue and a private ushort.
 */
using System.Diagnostics;

internal struct NativeFileRecordB
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public TokenKind2 FileHandle;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint FileSize;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int FileOffset;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public ElementRef Reference;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte paddingA;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte paddingB;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte paddingC;

  /// <summary>
  /// The padding bytes come before this field, so removing them would change its offset.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public short ExtraValue;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ushort reserved;
}
