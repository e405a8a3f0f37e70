/*
 * Converts between .NET numeric values and big-endian byte sequences, with the most significant
 * byte first. GetBytes allocates a new array, PutBytes writes into a caller's buffer at an offset,
 * and the Read methods rebuild a value from a buffer at an offset. Integers are split and joined
 * with shifts, so their results do not depend on the host's byte order. Floats and doubles go
 * through BitConverter, and its bytes are reversed. Only the Read methods check their arguments,
 * and no method keeps state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;

namespace Aspose.Drawing
{
    internal static class BigEndianConverter
    {
        public static byte[] GetBytes(float value)
        {
            // BitConverter yields the host's byte order. Reversing it puts the sign and exponent
            // byte first on a little-endian host, so 1.0f, whose bits are 0x3F800000, becomes 3F
            // 80 00 00.
            byte[] bytes = BitConverter.GetBytes(value);
            return new byte[4] { bytes[3], bytes[2], bytes[1], bytes[0] };
        }

        public static byte[] GetBytes(double value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            // The same reversal is done over eight bytes: 1.0, whose bits are 0x3FF0000000000000,
            // gives 3F F0 followed by six zero bytes.
            return new byte[8] { bytes[7], bytes[6], bytes[5], bytes[4], bytes[3], bytes[2], bytes[1], bytes[0] };
        }

        public static byte[] GetBytes(ulong value)
        {
            // Each shift moves the wanted byte to the bottom, and the byte cast keeps only its low
            // 8 bits, so 0x0102030405060708 gives 01 02 03 04 05 06 07 08.
            return new byte[8]
            {
                (byte)(value >> 56),
                (byte)(value >> 48),
                (byte)(value >> 40),
                (byte)(value >> 32),
                (byte)(value >> 24),
                (byte)(value >> 16),
                (byte)(value >> 8),
                (byte)value
            };
        }

        public static byte[] GetBytes(long value)
        {
            // Right-shifting a long is arithmetic, but the byte cast drops the sign-extended bits,
            // so negative values come out in two's complement: -1 gives eight FF bytes.
            return new byte[8]
            {
                (byte)(value >> 56),
                (byte)(value >> 48),
                (byte)(value >> 40),
                (byte)(value >> 32),
                (byte)(value >> 24),
                (byte)(value >> 16),
                (byte)(value >> 8),
                (byte)value
            };
        }

        public static byte[] GetBytes(int value)
        {
            // Example: 0x12345678 gives 12 34 56 78, and -2 gives FF FF FF FE.
            return new byte[4]
            {
                (byte)(value >> 24),
                (byte)(value >> 16),
                (byte)(value >> 8),
                (byte)value
            };
        }

        public static byte[] GetBytes(uint value)
        {
            return new byte[4]
            {
                (byte)(value >> 24),
                (byte)(value >> 16),
                (byte)(value >> 8),
                (byte)value
            };
        }

        public static byte[] GetBytes(short value)
        {
            // The high byte comes first: 0x1234 gives 12 34, and -2 gives FF FE.
            return new byte[2]
            {
                (byte)(value >> 8),
                (byte)value
            };
        }

        public static byte[] GetBytes(ushort value)
        {
            return new byte[2]
            {
                (byte)(value >> 8),
                (byte)value
            };
        }

        /// <summary>
        /// Writes buffer[offset] through buffer[offset + 7] with no argument checks, so the caller
        /// must leave room for all eight bytes. An index past the end throws only after the earlier
        /// bytes have been written.
        /// </summary>
        public static void PutBytes(ulong value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(value >> 56);
            buffer[offset + 1] = (byte)(value >> 48);
            buffer[offset + 2] = (byte)(value >> 40);
            buffer[offset + 3] = (byte)(value >> 32);
            buffer[offset + 4] = (byte)(value >> 24);
            buffer[offset + 5] = (byte)(value >> 16);
            buffer[offset + 6] = (byte)(value >> 8);
            buffer[offset + 7] = (byte)value;
        }

        public static void PutBytes(long value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(value >> 56);
            buffer[offset + 1] = (byte)(value >> 48);
            buffer[offset + 2] = (byte)(value >> 40);
            buffer[offset + 3] = (byte)(value >> 32);
            buffer[offset + 4] = (byte)(value >> 24);
            buffer[offset + 5] = (byte)(value >> 16);
            buffer[offset + 6] = (byte)(value >> 8);
            buffer[offset + 7] = (byte)value;
        }

        /// <summary>
        /// Takes IList&lt;byte&gt;, so either a List&lt;byte&gt; or an array can be filled. The
        /// list must already hold offset + 4 elements, because indexing past Count throws instead
        /// of growing the list.
        /// </summary>
        public static void PutBytes(int value, IList<byte> buffer, int offset)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        public static void PutBytes(uint value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        /// <summary>
        /// Writes the reversed BitConverter bytes in place, giving the same four bytes that
        /// GetBytes(float) returns.
        /// </summary>
        public static void PutBytes(float value, byte[] buffer, int offset)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            buffer[offset] = bytes[3];
            buffer[offset + 1] = bytes[2];
            buffer[offset + 2] = bytes[1];
            buffer[offset + 3] = bytes[0];
        }

        public static void PutBytes(double value, byte[] buffer, int offset)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            buffer[offset] = bytes[7];
            buffer[offset + 1] = bytes[6];
            buffer[offset + 2] = bytes[5];
            buffer[offset + 3] = bytes[4];
            buffer[offset + 4] = bytes[3];
            buffer[offset + 5] = bytes[2];
            buffer[offset + 6] = bytes[1];
            buffer[offset + 7] = bytes[0];
        }

        public static void PutBytes(short value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(value >> 8);
            buffer[offset + 1] = (byte)value;
        }

        public static void PutBytes(ushort value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(value >> 8);
            buffer[offset + 1] = (byte)value;
        }

        /// <summary>
        /// Rejects a null buffer and any offset where eight bytes would not fit: for a 10-byte
        /// buffer, offsets 0 to 2 pass and offset 3 throws.
        /// </summary>
        public static long ReadInt64(byte[] buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405628578));
            }
            if (offset < 0 || offset + 8 > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405628571), ResourceStrings.GetString(-1405628568));
            }
            // Each byte is widened to long before shifting. A byte shifted as an int has its shift
            // count taken modulo 32, so << 56 would act as << 24. The high bit of the first byte
            // becomes the sign, so 80 followed by seven zero bytes reads as long.MinValue.
            return ((long)buffer[offset] << 56) | ((long)buffer[offset + 1] << 48) | ((long)buffer[offset + 2] << 40) | ((long)buffer[offset + 3] << 32) | ((long)buffer[offset + 4] << 24) | ((long)buffer[offset + 5] << 16) | ((long)buffer[offset + 6] << 8) | buffer[offset + 7];
        }

        public static ulong ReadUInt64(byte[] buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405630309));
            }
            if (offset < 0 || offset + 8 > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405630290), ResourceStrings.GetString(-1405628568));
            }
            // Each byte is widened to ulong for the same reason, so 80 followed by seven zero
            // bytes reads as 2^63 rather than as a negative value.
            return ((ulong)buffer[offset] << 56) | ((ulong)buffer[offset + 1] << 48) | ((ulong)buffer[offset + 2] << 40) | ((ulong)buffer[offset + 3] << 32) | ((ulong)buffer[offset + 4] << 24) | ((ulong)buffer[offset + 5] << 16) | ((ulong)buffer[offset + 6] << 8) | buffer[offset + 7];
        }

        /// <summary>
        /// Reads from an IList&lt;byte&gt; and checks against Count, which pairs it with the IList
        /// overload of PutBytes.
        /// </summary>
        public static int ReadInt32(IList<byte> buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405630283));
            }
            if (offset < 0 || offset + 4 > buffer.Count)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405630280), ResourceStrings.GetString(-1405628568));
            }
            // Bytes promote to int, so no cast is needed: a first byte of 0x80 or more lands in
            // the sign bit, and FF FF FF FE reads as -2.
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }

        public static float ReadSingle(byte[] buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405630257));
            }
            if (offset < 0 || offset + 4 > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405630254), ResourceStrings.GetString(-1405628568));
            }
            // Copies the four bytes in reverse order into a temporary array, so BitConverter sees
            // them in the order that GetBytes(float) took them from it.
            return BitConverter.ToSingle(new byte[4]
            {
                buffer[offset + 3],
                buffer[offset + 2],
                buffer[offset + 1],
                buffer[offset]
            }, 0);
        }

        public static double ReadDouble(byte[] buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405630247));
            }
            if (offset < 0 || offset + 8 > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405630228), ResourceStrings.GetString(-1405628568));
            }
            return BitConverter.ToDouble(new byte[8]
            {
                buffer[offset + 7],
                buffer[offset + 6],
                buffer[offset + 5],
                buffer[offset + 4],
                buffer[offset + 3],
                buffer[offset + 2],
                buffer[offset + 1],
                buffer[offset]
            }, 0);
        }

        public static uint ReadUInt32(byte[] buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405630221));
            }
            if (offset < 0 || offset + 4 > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405630458), ResourceStrings.GetString(-1405628568));
            }
            // The cast to uint makes FF FF FF FE read as 4294967294 rather than -2.
            return ((uint)buffer[offset] << 24) | ((uint)buffer[offset + 1] << 16) | ((uint)buffer[offset + 2] << 8) | buffer[offset + 3];
        }

        public static short ReadInt16(byte[] buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405630451));
            }
            if (offset < 0 || offset + 2 > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405630448), ResourceStrings.GetString(-1405628568));
            }
            // The two bytes form a value of up to 0xFFFF in an int. The short cast keeps the low
            // 16 bits, so FF FE reads as -2 in the default unchecked context.
            return (short)((buffer[offset] << 8) | buffer[offset + 1]);
        }

        public static ushort ReadUInt16(byte[] buffer, int offset)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405630425));
            }
            if (offset < 0 || offset + 2 > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405630422), ResourceStrings.GetString(-1405628568));
            }
            // This is the same assembly as ReadInt16, but the ushort cast keeps FF FE as 65534.
            return (ushort)((buffer[offset] << 8) | buffer[offset + 1]);
        }
    }
}
