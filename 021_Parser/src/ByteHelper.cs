using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GalnoRas.Parser.Options;

/// <summary>
/// Provides byte conversion and block encryption helpers.
/// </summary>
internal static class ByteHelper
{
    #region <<Methods>>
    /// <summary>
    /// Encrypts the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="salt">The salt.</param>
    /// <param name="provider">The provider.</param>
    /// <param name="randomNumber">The random number.</param>
    public static byte[] EncryptValue(object value, ulong salt, IShuffler provider, RandomNumberGenerator randomNumber)
    {
        // The salt is converted to 8 big-endian bytes.
        return EncryptBlocks(ToBytes(value), ToBytes(salt), provider, randomNumber);
    }

    /// <summary>
    /// Encrypts the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="salt">The salt.</param>
    /// <param name="provider">The provider.</param>
    /// <param name="random">The random.</param>
    public static byte[] EncryptBlocks(byte[] value, byte[] salt, IShuffler provider, RandomNumberGenerator random)
    {
        int dataCount = value.Length;

        // Empty input is rejected, since it would produce zero blocks.
        if (dataCount == 0)
        {
            throw new ArgumentException();
        }

        byte[] saltedValue;
        int saltSize = provider.GetCount();
        int staticSize = provider.GetOffset();
        // For example, 10 data bytes with a salt size of 8 give mod 2 and a block count of 2.
        int mod = dataCount % saltSize;

        int block_count = (dataCount + (saltSize - 1)) / saltSize;
        if (mod != 0)
        {
            // Short remainders of under 8 bytes get 200 derivation iterations; longer ones get 1.
            int saltSizeBalanced = GetIterationCount(mod);
            FallbackPbkdf2Bytes pbd = new FallbackPbkdf2Bytes(value, salt, saltSizeBalanced);
            // The derived bytes fill the last block; the data copied at line 521 then overwrites
            // their leading part, so only the padding tail keeps derived bytes.
            byte[] lastBytes = pbd.GetBytes(saltSize);

            if (block_count == 1)
            {
                // the block is as long as the salt size
                // the data can be processed in one cycle
                saltedValue = lastBytes;
            }
            else
            {
                // the length of the new block must be a "multiple of the salt size"
                saltedValue = new byte[saltSize * block_count];

                // The derived block goes into the final slot. In the 10-byte example it is written
                // at bytes 8 to 15, and data bytes 8 and 9 are then copied over its start.
                Buffer.BlockCopy(lastBytes, 0, saltedValue, saltSize * (block_count - 1), saltSize);
            }

            // copy leading bytes to the beginning of the block
            Buffer.BlockCopy(value, 0, saltedValue, 0, value.Length);
        }
        else
        {
            // nothing must be extended because "the length of 'data' is already a multiple of the length of the salt size"
            saltedValue = new byte[dataCount];
            Buffer.BlockCopy(value, 0, saltedValue, 0, dataCount);
        }

        // encrypt the whole 4-byte words in place
        XxteaCipher.EncryptBytes(saltedValue, 0, saltedValue.Length / 4 * 4, salt);

        // Each input block of saltSize bytes becomes an output block of GetOffset() bytes, so the
        // output length is GetOffset() multiplied by the block count.
        byte[] result = new byte[provider.GetOffset() * block_count];

        for (int i = 0; i < block_count; i++)
        {
            provider.Shuffle(saltedValue, saltSize * i, saltSize, result, staticSize * i, random);
        }

        return result;
    }

    /// <summary>
    /// Gets the iteration count for the specified length.
    /// </summary>
    /// <param name="length">The length.</param>
    private static int GetIterationCount(int length)
    {
        if (length < 8)
        {
            return 200;
        }

        return 1;
    }

    /// <summary>
    /// Converts the specified value to bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">The value type is not supported.</exception>
    public static byte[] ToBytes(object value)
    {
        // Integers are written big-endian at their natural width, strings as UTF-16LE, and a
        // byte[] is returned as the same array, not a copy.
        switch (value)
        {
            case sbyte sb:
                return new[] { unchecked((byte)sb) };

            case byte b:
                return new[] { b };

            case short sh:
                return ToBytes(sh);

            case ushort us:
                return ToBytes(us);

            case int i32:
                return ToBytes(i32);

            case uint u32:
                return ToBytes(u32);

            case long i64:
                return ToBytes(i64);

            case ulong u64:
                return ToBytes(u64);

            case byte[] arr:
                return arr;

            case string s:
                return Encoding.Unicode.GetBytes(s);

            // String and byte[] are matched first, so this case handles only other sequences; each
            // element is converted recursively and the results are joined in order.
            case System.Collections.IEnumerable e:
                {
                    MemoryStream ms = new MemoryStream();
                    foreach (object obj in e)
                    {
                        byte[] buf = ToBytes(obj);
                        ms.Write(buf, 0, buf.Length);
                    }

                    return ms.ToArray();
                }

            default:
                // Null and unsupported types, including bool, float and char, end here.
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844094110));
        }
    }

    /// <summary>
    /// Converts the specified value to bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    private static byte[] ToBytes(short value)
    {
        return ToBytes(unchecked((ushort)value));
    }

    /// <summary>
    /// Converts the specified value to bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    private static byte[] ToBytes(ushort value)
    {
        return new[]
        {
            unchecked((byte)(value >> 8)),
            unchecked((byte)value)
        };
    }

    /// <summary>
    /// Converts the specified value to bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    private static byte[] ToBytes(int value)
    {
        return ToBytes(unchecked((uint)value));
    }

    /// <summary>
    /// Converts the specified value to bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    private static byte[] ToBytes(uint value)
    {
        return new[]
        {
            unchecked((byte)(value >> 24)),
            unchecked((byte)(value >> 16)),
            unchecked((byte)(value >>  8)),
            unchecked((byte)value)
        };
    }

    /// <summary>
    /// Converts the specified value to bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    private static byte[] ToBytes(long value)
    {
        return ToBytes(unchecked((ulong)value));
    }

    /// <summary>
    /// Converts the specified value to bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    private static byte[] ToBytes(ulong value)
    {
        return new[]
        {
            unchecked((byte)(value >> 56)),
            unchecked((byte)(value >> 48)),
            unchecked((byte)(value >> 40)),
            unchecked((byte)(value >> 32)),
            unchecked((byte)(value >> 24)),
            unchecked((byte)(value >> 16)),
            unchecked((byte)(value >>  8)),
            unchecked((byte)(value >>  0))
        };
    }
    #endregion
}
