/*
 * Byte-array helpers that strip leading zero bytes, right-align data in a zero-filled buffer, and
 * pass bytes through a channel cipher.
 */
using System;

internal sealed class BinaryArrayUtils
{
    public static byte[] TrimLeadingZeros(byte[] data)
    {
        int index = 0;
        // The data array must be non-empty. The scan stops at the last byte, so {0,0,5} becomes
        // {5} and {0,0} becomes {0}; input with no leading zero comes back as the same array.
        while (data[index] == 0 && index + 1 < data.Length)
        {
            index++;
        }
        if (index > 0)
        {
            byte[] result = new byte[data.Length - index];
            Buffer.BlockCopy(data, index, result, 0, result.Length);
            return result;
        }
        return data;
    }

    public static byte[] PadLeft(byte[] data, int length)
    {
        byte[] result = new byte[length];
        // Right-aligns the data, so {7,9} with length 4 gives {0,0,7,9}; length must be at least
        // data.Length.
        Buffer.BlockCopy(data, 0, result, result.Length - data.Length, data.Length);
        return result;
    }

    public static byte[] TransformBytes(ChannelCipher cipher, byte[] data)
    {
        return cipher.Transform(data);
    }
}
