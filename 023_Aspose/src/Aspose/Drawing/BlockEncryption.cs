/*
 * Turns values into ciphertext. Serialize flattens supported values into big-endian bytes, and
 * Encrypt pads those bytes to whole cipher blocks. Encrypt then passes the buffer through
 * XxteaCipher.Transform with the key and feeds each block, with the random source, to the
 * BlockCipher. The block sizes come from the cipher's ciFd() and ciFv() calls, so the padding,
 * transform and output layout all depend on them.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Aspose.Drawing
{
    internal static class BlockEncryption
    {
        /// <summary>
        /// The ulong key becomes 8 big-endian bytes, so a key of 1 gives seven zero bytes followed
        /// by 0x01.
        /// </summary>
        public static byte[] Encrypt(object value, ulong key, BlockCipher cipher, RandomNumberGenerator random)
        {
            return Encrypt(Serialize(value), ToBytes(key), cipher, random);
        }

        public static byte[] Encrypt(byte[] data, byte[] key, BlockCipher cipher, RandomNumberGenerator random)
        {
            int blockSize;
            byte[] buffer;
            int dataLength = data.Length;

            // Empty data is rejected with an ArgumentException.
            if (dataLength == 0)
            {
                throw new ArgumentException();
            }

            blockSize = cipher.ciFd();

            int blockCount, block;
            byte[] padding, result;
            int outputBlockSize = cipher.ciFv();
            int remainder = dataLength % blockSize;
            blockCount = (dataLength + blockSize - 1) / blockSize;

            if (remainder == 0)
            {
                buffer = new byte[dataLength];
                Buffer.BlockCopy(data, 0, buffer, 0, dataLength);
            }
            else
            {
                // A partial last block is filled from bytes derived from the data and key. With
                // 8-byte blocks and 13 data bytes, the remainder is 5 and blockCount is 2. The
                // derived bytes go to offsets 8 to 15, and the data copied afterwards overwrites
                // offsets 0 to 12, which leaves 13 to 15 as padding.
                int iterations = GetIterationCount(remainder);
                padding = new PasswordDeriver(data, key, iterations).GetBytes(blockSize);
                if (blockCount == 1)
                {
                    buffer = padding;
                }
                else
                {
                    buffer = new byte[blockSize * blockCount];
                    Buffer.BlockCopy(padding, 0, buffer, blockSize * (blockCount - 1), blockSize);
                }

                Buffer.BlockCopy(data, 0, buffer, 0, data.Length);
            }

            // Only whole 4-byte words are transformed, so an 18-byte buffer would pass just its
            // first 16 bytes.
            XxteaCipher.Transform(buffer, 0, buffer.Length / 4 * 4, key);

            // Output blocks can differ in size from input blocks, so block i is read at blockSize
            // times i and written at ciFv() times i.
            result = new byte[cipher.ciFv() * blockCount];
            for (block = 0; block < blockCount; block++)
            {
                cipher.ciFd(buffer, blockSize * block, blockSize, result, outputBlockSize * block, random);
            }

            return result;
        }

        private static int GetIterationCount(int remainder)
        {
            // Remainders under 8 bytes get 200 derivation iterations, and larger ones get 1.
            if (remainder < 8)
            {
                return 200;
            }

            return 1;
        }

        /// <summary>
        /// Integers become big-endian bytes and strings become UTF-16 little-endian. A byte array
        /// is returned as the same instance, and any other enumerable becomes the concatenation of
        /// its serialized items. Null or an unlisted type throws ArgumentOutOfRangeException.
        /// String and byte[] are checked before IEnumerable because both also implement it.
        /// </summary>
        public static byte[] Serialize(object value)
        {
            if (value is sbyte)
            {
                return new byte[] { (byte)(sbyte)value };
            }

            if (value is byte)
            {
                return new byte[] { (byte)value };
            }

            if (value is short)
            {
                return ToBytes((short)value);
            }

            if (value is ushort)
            {
                return ToBytes((ushort)value);
            }

            if (value is int)
            {
                return ToBytes((int)value);
            }

            if (value is uint)
            {
                return ToBytes((uint)value);
            }

            if (value is long)
            {
                return ToBytes((long)value);
            }

            if (value is ulong)
            {
                return ToBytes((ulong)value);
            }

            if (value is byte[])
            {
                return (byte[])value;
            }

            if (value is string)
            {
                return Encoding.Unicode.GetBytes((string)value);
            }

            if (value is IEnumerable)
            {
                MemoryStream stream = new MemoryStream();
                foreach (object item in (IEnumerable)value)
                {
                    byte[] bytes = Serialize(item);
                    stream.Write(bytes, 0, bytes.Length);
                }
                return stream.ToArray();
            }

            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405737539));
        }

        private static byte[] ToBytes(short value)
        {
            // Signed values are reinterpreted through the unsigned overload, so a short of -2
            // gives 0xFF 0xFE.
            return ToBytes((ushort)value);
        }

        private static byte[] ToBytes(ushort value)
        {
            byte[] bytes = new byte[] { 0, (byte)(value) };
            bytes[0] = (byte)(value >> 8);
            return bytes;
        }

        private static byte[] ToBytes(int value)
        {
            return ToBytes((uint)value);
        }

        private static byte[] ToBytes(uint value)
        {
            byte[] bytes = new byte[] { 0, 0, 0, (byte)(value) };
            bytes[2] = (byte)(value >> 8);
            bytes[1] = (byte)(value >> 16);
            bytes[0] = (byte)(value >> 24);
            return bytes;
        }

        private static byte[] ToBytes(long value)
        {
            return ToBytes((ulong)value);
        }

        private static byte[] ToBytes(ulong value)
        {
            byte[] bytes = new byte[8];
            bytes[7] = (byte)(value);
            bytes[6] = (byte)(value >> 8);
            bytes[5] = (byte)(value >> 16);
            bytes[4] = (byte)(value >> 24);
            bytes[3] = (byte)(value >> 32);
            bytes[2] = (byte)(value >> 40);
            bytes[1] = (byte)(value >> 48);
            bytes[0] = (byte)(value >> 56);
            return bytes;
        }
    }
}
