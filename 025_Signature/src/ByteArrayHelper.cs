/*
 * Static helpers for byte arrays: strip leading zero bytes, left-pad with zeros to a fixed length,
 * and pass bytes through a cipher's Transform call.
 */
using System;
using System.Security.Cryptography;

internal sealed class ByteArrayHelper
{
    public ByteArrayHelper()
    {
    }

    /// <summary>
    /// The loop stops at the first non-zero byte or at the last index, so [0,0,5,1] gives [5,1] but
    /// an all-zero [0,0] keeps one byte and gives [0]; value must be non-empty, since value[0] is
    /// read first.
    /// </summary>
    public static byte[] TrimLeadingZeros(byte[] value)
    {
        int num = 0;
        int num2;
        do
        {
            num2 = num;
            num = num2 + 1;
        } while((value[num2] == 0) && (num < value.Length));
        num--;
        if (num > 0)
        {
            byte[] destinationArray = new byte[value.Length - num];
            Buffer.BlockCopy(value, num, destinationArray, 0, destinationArray.Length);
            return destinationArray;
        }

        return value;
    }

    public static byte[] PadLeft(byte[] value, int size)
    {
        byte[] destinationArray = new byte[size];
        // Copies to the right end of the new array, so [1,2] with size 4 gives [0,0,1,2]; a size
        // smaller than value.Length makes the offset negative and BlockCopy throws.
        Buffer.BlockCopy(value, 0, destinationArray, destinationArray.Length - value.Length, value.Length);
        return destinationArray;
    }

    public static byte[] ApplyTransform(KeyedCipher cipher, byte[] input)
    {
        return cipher.Transform(input);
    }
}
