/*
 * Static byte-array helpers: strip leading zero bytes, right-align data into a longer zero-filled
 * array, and pass data through a KeyedTransform's Transform.
 */
using System;
using System.Xml.Serialization;

internal sealed class ByteArrayHelper
{
    public ByteArrayHelper()
    {
    }

    public static byte[] TrimLeadingZeros(byte[] data)
    {
        // {0,0,5} yields {5}. An all-zero array keeps its last byte, so {0,0} yields {0}.
        int k = 0;
        while (data[k++] == 0 && k < data.Length)
        {
        }

        k--;
        if (k > 0)
        {
            byte[] sign = new byte[data.Length - k];
            Buffer.BlockCopy(data, k, sign, 0, sign.Length);
            return sign;
        }

        return data;
    }

    public static byte[] PadLeft(byte[] data, int length)
    {
        byte[] sign = new byte[length];
        Buffer.BlockCopy(data, 0, sign, sign.Length - data.Length, data.Length);
        return sign;
    }

    public static byte[] ApplyTransform(KeyedTransform transform, byte[] data)
    {
        return transform.Transform(data);
    }
}
