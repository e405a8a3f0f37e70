/*
 * Converts between a little-endian byte sequence and a 32-bit integer; encoding drops the high
 * zero bytes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Runtime.CompilerServices;

internal sealed class IntegerBytes : BinaryRecordBase
{
    public int ToInt32()
    {
        int result = 0;
        // Byte i lands at bit 8i, so {0x34, 0x12} gives 0x1234.
        for (int i = 0; i != SegmentPixelResourceID.Length; ++i)
        {
            result |= (SegmentPixelResourceID[i] & 0xff) << (i * 8);
        }

        return result;
    }
    static byte[] EncodeInt32(int number)
    {
        byte[] bytes = new byte[4];
        int end = 0;
        for (int i = 0; i != 4; i++)
        {
            bytes[i] = (byte)(number >> (i * 8));
            // end tracks the highest nonzero byte, so 0x1234 encodes as {0x34, 0x12}, zero as one
            // zero byte, and any negative number as four bytes.
            if (bytes[i] != 0)
            {
                end = i;
            }
        }

        byte[] ret = new byte[end + 1];
        Array.Copy(bytes, 0, ret, 0, ret.Length);
        return ret;
    }
}
