/*
 * Value record holding a header, an unsigned width and height, an inline 32-byte buffer and a left
 * and top position.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
internal struct ShapeInfo
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public TokenKind2 Header;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint Width;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint Height;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public ShapeInfo.ShapeBuffer Buffer;
  /// <summary>
  /// Left and Top follow the 32-byte buffer, so their offsets depend on ShapeBuffer keeping that
  /// fixed size.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Left;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Top;

  /// <summary>
  /// ShapeBuffer declares one byte, but StructLayout fixes its size at 32. The other 31 bytes are
  /// reachable only through unsafe access.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [UnsafeValueType]
  public struct ShapeBuffer
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Value;
  }
}
