/*
 * Byte-array helpers for big-endian magnitudes: stripping leading zero bytes, right-aligning data
 * into a zero-filled buffer of fixed size, and passing data through a DualCipher.
 */
using System;

internal sealed class ByteArrayHelper
{
    public static byte[] TrimLeadingZeros(byte[] data)
    {
        int i = 0;
        while (data[i++] == 0)
        {
            if (i >= data.Length)
            {
                break;
            }
        }
        // The loop leaves i one past the first nonzero byte, so stepping back gives the count of
        // leading zeros; e.g. {0,0,5} ends with i=3, then 2, and yields {5}, while an all-zero
        // {0,0} breaks at i=2 and keeps one zero byte, {0}.
        i--;
        if (i > 0)
        {
            byte[] trimmedBuffer = new byte[data.Length - i];
            Buffer.BlockCopy(data, i, trimmedBuffer, 0, trimmedBuffer.Length);
            return trimmedBuffer;
        }
        else
        {
            return data;
        }
    }

    public static byte[] PadLeft(byte[] data, int size)
    {
        byte[] result = new byte[size];
        // Data is right-aligned behind zero bytes, e.g. {7} with size 3 gives {0,0,7}; size must
        // be at least data.Length or the copy offset goes negative and BlockCopy throws.
        Buffer.BlockCopy(data, 0, result, result.Length - data.Length, data.Length);
        return result;
    }

    public static byte[] ApplyTransform(DualCipher cipher, byte[] data)
    {
        return cipher.Apply(data);
    }
}
