/// <summary>
/// Byte-array helpers: TrimLeadingZeros strips leading zero bytes but always keeps the last byte,
/// PadLeft right-aligns the bytes in a zero-filled array of the given length, and Encode hands a
/// chunk to the cipher's Encrypt.
/// </summary>
internal sealed class ByteArrayHelper
{
    /// <summary>
    /// Removes zeroes in front of number and keeps at least one.
    /// </summary>
    public static byte[] TrimLeadingZeros(byte[] bytes)
    {
        int i = 0;
        while (bytes[i++] == 0 && i < bytes.Length) ;
        // The post-increment leaves i one past the first nonzero byte. For {0,0,5}, i ends at 3
        // and drops to 2, giving {5}. For {0,0}, the length check stops the loop at 2, so i
        // becomes 1 and the result is {0}.
        i--;

        if (i > 0)
        {
            var newBytes = new byte[bytes.Length - i];
            System.Buffer.BlockCopy(bytes, i, newBytes, 0, newBytes.Length);
            return newBytes;
        }

        return bytes;
    }

    public static byte[] PadLeft(byte[] bytes, int count)
    {
        var result = new byte[count];
        System.Buffer.BlockCopy(bytes, 0, result, result.Length - bytes.Length, bytes.Length);
        return result;
    }

    public static byte[] Encode(TwoKeyCipher cipher, byte[] chunk)
    {
        return cipher.Encrypt(chunk);
    }
}
