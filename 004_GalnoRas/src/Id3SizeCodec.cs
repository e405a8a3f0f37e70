/*
 * Converts ID3v2 sizes between integers and four 7-bit sync-safe bytes, and reverses
 * unsynchronization.
 */
using System.Collections.Generic;

internal static class Id3SizeCodec
{
    internal static byte[] EncodeSyncSafe(int value)
    {
        byte[] ret = new byte[4];
        // Each byte holds 7 bits, high first, and bits above 28 are dropped: 200 becomes 0,0,1,72.
        ret[0] = (byte)((value & 0xFE00000) >> 21);
        ret[1] = (byte)((value & 0x1FC000) >> 14);
        ret[2] = (byte)((value & 0x3F80) >> 7);
        ret[3] = (byte)(value & 0x7F);
        return ret;
    }

    internal static int DecodeSyncSafe(byte[] ba)
    {
        int mask = 127;
        return ((ba[0] & mask) << 21) + ((ba[1] & mask) << 14) + ((ba[2] & mask) << 7) + (ba[3] & mask);
    }

    internal static byte[] RemoveUnsynchronization(byte[] ba)
    {
        List<byte> list = new List<byte>(ba.Length);
        for (int i = 0; i < ba.Length; i++)
        {
            list.Add(ba[i]);
            // Skips the zero byte after each 0xFF, so FF 00 E0 becomes FF E0.
            if (ba[i] == 255 && i + 1 < ba.Length && ba[i + 1] == 0)
            {
                i++;
            }
        }
        return list.ToArray();
    }
}
