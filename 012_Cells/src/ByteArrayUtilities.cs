/*
 * Strips or adds leading zero bytes in byte arrays and passes bytes through a ModularCipher.
 */
using System;

internal sealed class ByteArrayUtilities
{
    public static byte[] TrimLeadingZeroBytes(byte[] data)
    {
        int index = 0;
        while (index < data.Length)
        {
            if (data[index++] != 0)
            {
                break;
            }
        }
        // index was one past the first nonzero byte. An all-zero array keeps its last byte, so
        // {0,0,0} gives {0}, while {0,0,5} gives {5}.
        index--;
        if (index > 0)
        {
            byte[] trimmed = new byte[data.Length - index];
            Buffer.BlockCopy(data, index, trimmed, 0, trimmed.Length);
            return trimmed;
        }
        return data;
    }

    public static byte[] PadLeadingZeroBytes(byte[] data, int length)
    {
        byte[] padded = new byte[length];
        // Right-aligns data in a new zero-filled array; data longer than length gives a negative
        // offset, and BlockCopy throws.
        Buffer.BlockCopy(data, 0, padded, padded.Length - data.Length, data.Length);
        return padded;
    }

    public static byte[] TransformBytes(ModularCipher cipher, byte[] data)
    {
        return cipher.Transform(data);
    }
}
