/*
 * Byte-array helpers that trim leading zero bytes, left-pad with zero bytes to a fixed length, or
 * apply a ByteTransformPair.
 */
using System;

internal sealed class ByteArrayUtils
{
    /// <summary>
    /// Stops at the first non-zero byte but always keeps the last byte, so {0,0,5} gives {5} and
    /// {0,0} gives {0}; when there is no leading zero the same array is returned, and data must
    /// hold at least one byte.
    /// </summary>
    public static byte[] TrimLeadingZeros(byte[] data)
    {
        int offset = 0;
        do
        {
            int index = offset;
            offset = index + 1;
            if (data[index] != 0 || offset >= data.Length)
            {
                offset--;
                break;
            }
        }
        while (true);

        if (offset > 0)
        {
            // Allocate a buffer of the correct size.
            var trimmed = new byte[data.Length - offset];

            Buffer.BlockCopy(data, offset, trimmed, 0, trimmed.Length);

            return trimmed;
        }

        return data;
    }

    /// <summary>
    /// Pad left
    /// </summary>
    /// <param name="data"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    public static byte[] PadLeft(byte[] data, int length)
    {
        // Copies data to the right end of a new zero-filled array, e.g. {1,2} with length 4 gives
        // {0,0,1,2}; length must be at least data.Length.
        var lefted = new byte[length];

        Buffer.BlockCopy(data, 0, lefted, lefted.Length - data.Length, data.Length);

        return lefted;
    }

    public static byte[] Transform(ByteTransformPair transform, byte[] data)
    {
        return transform.Transform(data);
    }
}
