/*
 * Struct with a TokenKind2 handle, a uint size, an int offset, a TimeStampValue and a FlagState,
 * ending in two private padding bytes.
 */
using System.Diagnostics;

internal struct NativeFileRecord
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public TokenKind2 FileHandle;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint FileSize;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int FileOffset;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public TimeStampValue FileTimeA;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public FlagState FileTimeB;

  /// <summary>
  /// No member reads or writes these private bytes; they only take up space in the sequential
  /// layout.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte paddingA;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte paddingB;
}
