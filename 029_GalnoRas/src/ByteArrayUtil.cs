/*
 * Byte-array helpers: strip leading zero bytes, right-align bytes into a fixed-size zero-filled
 * array, and pass data through a CipherPair's Transform.
 */
using System;

/// <summary>
/// Utility methods for byte arrays.
/// </summary>
internal sealed class ByteArrayUtil
{
    public ByteArrayUtil()
    {
    }

    public static Byte[] TrimLeadingZeros(Byte[] source)
    {
        var offset = 0;
        do
        {
            offset++;
        } while (source[offset - 1] == 0 && offset < source.Length);
        // The loop stops one past the first non-zero byte and this steps back onto it; an all-zero
        // array keeps its last byte, e.g. {0,0,5} gives {5} and {0,0} gives {0}.
        offset--;
        if (offset > 0)
        {
            var result = new byte[source.Length - offset];
            Buffer.BlockCopy(source, offset, result, 0, result.Length);
            return result;
        }
        return source;
    }

    public static Byte[] PadLeft(Byte[] key, Int32 keySize)
    {
        Byte[] keyBytes = new byte[keySize];
        // Right-aligns key in a zeroed array, so key must not be longer than keySize.
        Buffer.BlockCopy(key, 0, keyBytes, keyBytes.Length - key.Length, key.Length);
        return keyBytes;
    }

    public static byte[] Apply(CipherPair cipher, Byte[] data)
    {
        return cipher.Transform(data);
    }
}
