/*
 * Recognizes two-byte codes whose high byte is 255 and whose low byte is a key in the markers
 * table. For such a code it reports the flag the table stores and casts the low byte to
 * JpegMarker. IsSymbolCharacter is the guard that IsFlagClear needs.
 */
using System.Collections.Generic;

internal static class SymbolCharset
{
    private static Dictionary<byte, bool> markers = new Dictionary<byte, bool>
    {
        { 192, false }, { 193, false }, { 194, false }, { 195, false }, { 197, false }, { 198, false },
        { 199, false }, { 200, false }, { 201, false }, { 202, false }, { 203, false }, { 205, false },
        { 206, false }, { 207, false }, { 196, false }, { 204, false }, { 208, true }, { 209, true },
        { 210, true }, { 211, true }, { 212, true }, { 213, true }, { 214, true }, { 215, true },
        { 216, true }, { 217, true }, { 218, false }, { 219, false }, { 220, false }, { 221, false },
        { 222, false }, { 223, false }, { 224, false }, { 225, false }, { 226, false }, { 227, false },
        { 228, false }, { 229, false }, { 230, false }, { 231, false }, { 232, false }, { 233, false },
        { 234, false }, { 235, false }, { 236, false }, { 237, false }, { 238, false }, { 239, false },
        { 247, false }, { 248, false }, { 249, false }, { 250, false }, { 251, false }, { 252, false },
        { 253, false }, { 254, false }, { 1, true }, { 240, false }, { 241, false }, { 242, false },
        { 243, false }, { 244, false }, { 245, false }, { 246, false }
    };

    internal static bool IsSymbolCharacter(ushort code)
    {
        // For example, 0xFFC0 has high byte 255 and low byte 192, which is a key, so it passes;
        // 0x12C0 fails on the high byte.
        if (code >> 8 != 255)
        {
            return false;
        }
        return markers.ContainsKey(LowByte(code));
    }

    internal static bool IsFlagClear(ushort code)
    {
        // The indexer throws KeyNotFoundException for a low byte that is not a key, and the high
        // byte is not checked.
        return !markers[LowByte(code)];
    }

    internal static JpegMarker GetSymbolCode(ushort code)
    {
        // No check is made here, so any low byte is cast.
        return (JpegMarker)LowByte(code);
    }

    private static byte LowByte(ushort code)
    {
        return (byte)code;
    }
}
