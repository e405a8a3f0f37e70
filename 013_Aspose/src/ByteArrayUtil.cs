/*
 * Reshapes byte arrays, either trimming leading zero bytes or left-padding with zeros into a new
 * array, and passes arrays to a KeyPair's Transform.
 */
using System;
using System.Security.Cryptography;

/// <summary>
/// ByteArrayUtil class
/// </summary>
internal sealed class ByteArrayUtil
{

    /// <summary>
    /// Always keeps at least one byte: [0,0,5] gives [5] and [0,0] gives [0]. An empty array throws
    /// on its first index.
    /// </summary>
    public static byte[] TrimLeadingZeros(byte[] byteArray)
    {
        int k = 0;
        byte[] array;
        int arrayIndex;
        do
        {
            array = byteArray;
            arrayIndex = k++;
        } while (array[arrayIndex] == 0 && k < byteArray.Length);
        k--;
        if (k > 0)
        {
            byte[] newByteArray = new byte[byteArray.Length - k];
            Buffer.BlockCopy(byteArray, k, newByteArray, 0, newByteArray.Length);
            return newByteArray;
        }
        else
        {
            return byteArray;
        }
    }

    /// <summary>
    /// length must be at least src.Length; for example [1,2] with length 4 gives [0,0,1,2].
    /// </summary>
    public static byte[] PadLeft(byte[] src, int length)
    {
        byte[] array = new byte[length];
        Buffer.BlockCopy(src, 0, array, (array.Length - src.Length), src.Length);
        return array;
    }

    public static byte[] Transform(KeyPair value, byte[] value2)
    {
        return value.Transform(value2);
    }
}
