/*
 * Byte-array helpers that strip or add leading zero bytes and pass data through a DualCipher.
 */
using System;

internal sealed class ByteArrayUtil
{
    public static byte[] TrimLeadingZeros(byte[] data)
    {
        int start = 0;
        while (data[start++] == 0)
        {
            if (start >= data.Length)
            {
                break;
            }
        }

        start = start - 1;
        if (start > 0)
        {
            byte[] target = new byte[data.Length - start];
            Buffer.BlockCopy(data, start, target, 0, target.Length);
            return target;
        }

        return data;
    }

    /// <summary>
    /// Add leading zeros for byte data
    /// </summary>
    public static byte[] PadLeft(byte[] data, int length)
    {
        // length must be at least data.Length, and the data lands right-aligned after the zero
        // bytes.
        byte[] target = new byte[length];
        Buffer.BlockCopy(data, 0, target, target.Length - data.Length, data.Length);
        return target;
    }

    public static byte[] ApplyTransform(DualCipher encoder, byte[] data)
    {
        return encoder.Process(data);
    }
}
