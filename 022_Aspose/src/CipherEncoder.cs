/*
 * Turns a value into bytes and encrypts it block by block. Encrypt serialises both the value and
 * the ulong id through ToBytes, which writes integers big-endian, strings as UTF-16 and sequences
 * by concatenation. EncryptBytes pads the data to whole blocks with bytes derived from the value
 * and id, and runs XxteaCipher over it keyed by the id. It then passes each block to the supplied
 * transformer, whose IV size sets the width of each output block.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal static class CipherEncoder
{
    public static byte[] Encrypt(object value, ulong id, ICryptoTransformer cipher, RandomNumberGenerator rng)
    {
        return EncryptBytes(ToBytes(value), ToBytes(id), cipher, rng);
    }

    public static byte[] EncryptBytes(byte[] value, byte[] id, ICryptoTransformer key, RandomNumberGenerator rng)
    {
        // Empty input is rejected before any block arithmetic, so num2 is always at least 1 below.
        int length = value.Length;
        if (length == 0)
        {
            throw new ArgumentException();
        }

        int blockSize = key.GetBlockSize();
        int outputBlockSize = key.GetIvSize();
        // Example with a 16-byte block and 20 bytes of input: num is 4 and num2 is 2, so the
        // padded buffer holds 32 bytes.
        int num = length % blockSize;
        int num2 = (length + (blockSize - 1)) / blockSize;
        byte[] array;
        if (num != 0)
        {
            int iterations = GetIterationCount(num);
            FallbackDeriveBytes deriveBytes = new FallbackDeriveBytes(value, id, iterations);
            byte[] bytes = deriveBytes.GetBytes(blockSize);
            if (num2 == 1)
            {
                // With a single block, the derived bytes themselves become the buffer and the copy
                // of value below overwrites their start.
                array = bytes;
            }
            else
            {
                array = new byte[blockSize * num2];
                // The derived bytes fill the last block and the copy of value then overwrites its
                // front; in the 20-byte example, bytes 20 to 31 keep derived bytes 4 to 15.
                Buffer.BlockCopy(bytes, 0, array, blockSize * (num2 - 1), blockSize);
            }

            Buffer.BlockCopy(value, 0, array, 0, value.Length);
        }
        else
        {
            // Aligned input needs no padding and is copied into a fresh buffer, which the later
            // steps work on instead of value.
            array = new byte[value.Length];
            Buffer.BlockCopy(value, 0, array, 0, length);
        }

        // Only the first Length/4*4 bytes go through this pass; for example, a 30-byte buffer
        // passes 28.
        XxteaCipher.Encrypt(array, 0, array.Length / 4 * 4, id);
        // Each input block yields GetIvSize() output bytes at offset outputBlockSize * i, so the
        // result holds num2 such blocks.
        byte[] array2 = new byte[key.GetIvSize() * num2];
        for (int i = 0; i < num2; i++)
        {
            key.Encrypt(array, blockSize * i, blockSize, array2, outputBlockSize * i, rng);
        }

        return array2;
    }

    /// <summary>
    /// Remainders under 8 bytes get 200 derivation iterations; all other remainders get 1.
    /// </summary>
    private static int GetIterationCount(int i)
    {
        if (i < 8)
        {
            return 200;
        }

        return 1;
    }

    public static byte[] ToBytes(object value)
    {
        // Case order matters: byte[] and string match before IEnumerable, so they are not
        // enumerated element by element. Null matches no type pattern and falls to the default
        // throw, as do char and any other unlisted type.
        switch (value)
        {
            case sbyte b:
                return new byte[1] { (byte)b };
            case byte b2:
                return new byte[1] { b2 };
            case short num:
                return ToBytes(num);
            case ushort num2:
                return ToBytes(num2);
            case int num3:
                return ToBytes(num3);
            case uint num4:
                return ToBytes(num4);
            case long num5:
                return ToBytes(num5);
            case ulong num6:
                return ToBytes(num6);
            case byte[] array:
                return array;
            case string s:
                return Encoding.Unicode.GetBytes(s);
            // Each element is converted recursively and the results are concatenated, so nested
            // sequences flatten into one array.
            case IEnumerable enumerable:
                {
                    MemoryStream memoryStream = new MemoryStream();
                    foreach (object item in enumerable)
                    {
                        byte[] array2 = ToBytes(item);
                        memoryStream.Write(array2, 0, array2.Length);
                    }

                    return memoryStream.ToArray();
                }
            default:
                throw new ArgumentOutOfRangeException("value");
        }
    }

    /// <summary>
    /// Negative values keep their two's-complement bits, so -2 becomes {0xFF, 0xFE}.
    /// </summary>
    private static byte[] ToBytes(short value)
    {
        return ToBytes((ushort)value);
    }

    /// <summary>
    /// Big-endian order: 0x1234 becomes {0x12, 0x34}.
    /// </summary>
    private static byte[] ToBytes(ushort value)
    {
        byte[] array = new byte[2];
        array[1] = (byte)value;
        array[0] = (byte)(value >> 8);
        return array;
    }

    private static byte[] ToBytes(int value)
    {
        return ToBytes((uint)value);
    }

    private static byte[] ToBytes(uint value)
    {
        byte[] array = new byte[4];
        array[3] = (byte)value;
        array[2] = (byte)(value >> 8);
        array[1] = (byte)(value >> 16);
        array[0] = (byte)(value >> 24);
        return array;
    }

    private static byte[] ToBytes(long value)
    {
        return ToBytes((ulong)value);
    }

    private static byte[] ToBytes(ulong value)
    {
        byte[] array = new byte[8];
        array[7] = (byte)value;
        array[6] = (byte)(value >> 8);
        array[5] = (byte)(value >> 16);
        array[4] = (byte)(value >> 24);
        array[3] = (byte)(value >> 32);
        array[2] = (byte)(value >> 40);
        array[1] = (byte)(value >> 48);
        array[0] = (byte)(value >> 56);
        return array;
    }
}
