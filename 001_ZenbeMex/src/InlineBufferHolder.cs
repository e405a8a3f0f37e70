/*
 * Struct that wraps a 128-byte inline buffer. The nested struct declares only one byte field, but
 * StructLayout Size = 128 makes it occupy 128 bytes.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal struct InlineBufferHolder
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private FixedBuffer128 buffer;

  [StructLayout(LayoutKind.Sequential, Size = 128)]
  [UnsafeValueType]
  public struct FixedBuffer128
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte BufferByte;
  }
}
