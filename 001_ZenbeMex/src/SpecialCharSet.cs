/*
 * Keeps a bit per char value inside an inline fixed-size struct; AddDefaultSpecials passes six
 * characters to cgdh.
 */
using System;
using System.Runtime.CompilerServices;

internal partial struct SpecialCharSet
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SpecialCharSet.Bitmap2 bitmap;

    public void AddDefaultSpecials()
    {
        cgdh('<');
        cgdh('>');
        cgdh('&');
        cgdh('\'');
        cgdh('"');
        cgdh('+');
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void GetIndexAndOffset(uint value, out UIntPtr index, out int offset)
    {
        // The word index is value / 32 and the bit is value % 32; for example '<' (60) gives word
        // 1, bit 28.
        index = (UIntPtr)(value >> 5);
        offset = (int)value & 0x1F;
    }

    /// <summary>
    /// 128 * 4 * 16 = 8192 bytes, which is 2048 uints or 65536 bits, one per char value. Bits names
    /// only the first word.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 128 * 4 * 16)]
    [System.Runtime.CompilerServices.UnsafeValueType]
    public struct Bitmap2
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public uint Bits;
    }
}
