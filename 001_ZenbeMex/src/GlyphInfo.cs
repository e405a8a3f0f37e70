/*
 * Value record holding a header, an unsigned width and height, and an inline 32-byte buffer.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
internal struct GlyphInfo
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public TokenKind2 Header;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint Width;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint Height;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public GlyphInfo.GlyphBuffer Buffer;

  /// <summary>
  /// GlyphBuffer declares one byte, but StructLayout fixes its size at 32. The bytes past Value are
  /// reachable only through unsafe pointer access.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [UnsafeValueType]
  public struct GlyphBuffer
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Value;
  }
}
