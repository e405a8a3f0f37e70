/*
 * Converts fixed-width integers and floating-point numbers to and from big-endian byte order. The
 * To methods return new arrays, the Write methods store into a caller's buffer at an index, and
 * the Read methods decode from a buffer at an offset. Integer paths shift and truncate each byte
 * directly, so their result does not depend on the host. Float and double paths reverse the bytes
 * from BitConverter, which gives big-endian output when BitConverter is little-endian. Only the
 * Read methods check their arguments.
 */
using System;
internal static class EndianBitConverter2
{
    /// <summary>
    /// Reverses the four bytes from BitConverter.GetBytes so the most significant byte comes first;
    /// WriteSingleBigEndian and ReadSingleBigEndian use the same index order, so values round-trip.
    /// </summary>
    public static byte[] SingleToBigEndian(float a)
    {
        byte[] array = BitConverter.GetBytes(a);
        return new byte[4] { array[3], array[2], array[1], array[0] };
    }
    public static byte[] DoubleToBigEndian(double a)
    {
        byte[] array = BitConverter.GetBytes(a);
        return new byte[8] { array[7], array[6], array[5], array[4], array[3], array[2], array[1], array[0] };
    }
    public static byte[] UInt64ToBigEndian(ulong a)
    {
        byte[] array = new byte[8];
        // Each shift moves the wanted byte into the low eight bits and the byte cast drops the
        // rest, e.g. 0x0102030405060708 gives 01 02 03 04 05 06 07 08.
        array[0] = (byte)(a >> 56);
        array[1] = (byte)(a >> 48);
        array[2] = (byte)(a >> 40);
        array[3] = (byte)(a >> 32);
        array[4] = (byte)(a >> 24);
        array[5] = (byte)(a >> 16);
        array[6] = (byte)(a >> 8);
        array[7] = (byte)a;
        return array;
    }
    public static byte[] Int64ToBigEndian(long a)
    {
        byte[] array = new byte[8];
        // Right shift on a signed long fills with sign bits, but the byte cast keeps only the low
        // eight bits, so negatives encode as two's complement: -1 gives eight 0xFF bytes.
        array[0] = (byte)(a >> 56);
        array[1] = (byte)(a >> 48);
        array[2] = (byte)(a >> 40);
        array[3] = (byte)(a >> 32);
        array[4] = (byte)(a >> 24);
        array[5] = (byte)(a >> 16);
        array[6] = (byte)(a >> 8);
        array[7] = (byte)a;
        return array;
    }
    public static byte[] Int32ToBigEndian(int a)
    {
        byte[] array = new byte[4];
        // Example: 0x12345678 becomes 12 34 56 78, the same layout WriteInt32BigEndian stores and
        // ReadInt32BigEndian reads back.
        array[0] = (byte)(a >> 24);
        array[1] = (byte)(a >> 16);
        array[2] = (byte)(a >> 8);
        array[3] = (byte)a;
        return array;
    }
    public static byte[] UInt32ToBigEndian(uint a)
    {
        byte[] array = new byte[4];
        array[0] = (byte)(a >> 24);
        array[1] = (byte)(a >> 16);
        array[2] = (byte)(a >> 8);
        array[3] = (byte)a;
        return array;
    }
    public static byte[] Int16ToBigEndian(short a)
    {
        byte[] array = new byte[2];
        // The short is promoted to int before shifting, so -2 (0xFFFE) gives 0xFF then 0xFE.
        array[0] = (byte)(a >> 8);
        array[1] = (byte)a;
        return array;
    }
    public static byte[] UInt16ToBigEndian(ushort a)
    {
        byte[] array = new byte[2];
        array[0] = (byte)(a >> 8);
        array[1] = (byte)a;
        return array;
    }
    /// <summary>
    /// Writes index through index+7 with no argument checks; a null buffer or too short a span
    /// raises the runtime's null or index exception, and bytes before the failing one are already
    /// written.
    /// </summary>
    public static void WriteUInt64BigEndian(ulong a, byte[] buffer, int index)
    {
        buffer[index] = (byte)(a >> 56);
        buffer[index + 1] = (byte)(a >> 48);
        buffer[index + 2] = (byte)(a >> 40);
        buffer[index + 3] = (byte)(a >> 32);
        buffer[index + 4] = (byte)(a >> 24);
        buffer[index + 5] = (byte)(a >> 16);
        buffer[index + 6] = (byte)(a >> 8);
        buffer[index + 7] = (byte)a;
    }
    public static void WriteInt64BigEndian(long a, byte[] buffer, int index)
    {
        buffer[index] = (byte)(a >> 56);
        buffer[index + 1] = (byte)(a >> 48);
        buffer[index + 2] = (byte)(a >> 40);
        buffer[index + 3] = (byte)(a >> 32);
        buffer[index + 4] = (byte)(a >> 24);
        buffer[index + 5] = (byte)(a >> 16);
        buffer[index + 6] = (byte)(a >> 8);
        buffer[index + 7] = (byte)a;
    }
    /// <summary>
    /// Stores the four bytes most significant first at index through index+3, unchecked like the
    /// other Write methods.
    /// </summary>
    public static void WriteInt32BigEndian(int a, byte[] buffer, int index)
    {
        buffer[index] = (byte)(a >> 24);
        buffer[index + 1] = (byte)(a >> 16);
        buffer[index + 2] = (byte)(a >> 8);
        buffer[index + 3] = (byte)a;
    }
    public static void WriteUInt32BigEndian(uint a, byte[] buffer, int index)
    {
        buffer[index] = (byte)(a >> 24);
        buffer[index + 1] = (byte)(a >> 16);
        buffer[index + 2] = (byte)(a >> 8);
        buffer[index + 3] = (byte)a;
    }
    /// <summary>
    /// Copies the reversed BitConverter bytes straight into place, matching SingleToBigEndian
    /// without building a result array.
    /// </summary>
    public static void WriteSingleBigEndian(float a, byte[] buffer, int index)
    {
        byte[] array = BitConverter.GetBytes(a);
        buffer[index] = array[3];
        buffer[index + 1] = array[2];
        buffer[index + 2] = array[1];
        buffer[index + 3] = array[0];
    }
    public static void WriteDoubleBigEndian(double a, byte[] buffer, int index)
    {
        byte[] array = BitConverter.GetBytes(a);
        buffer[index] = array[7];
        buffer[index + 1] = array[6];
        buffer[index + 2] = array[5];
        buffer[index + 3] = array[4];
        buffer[index + 4] = array[3];
        buffer[index + 5] = array[2];
        buffer[index + 6] = array[1];
        buffer[index + 7] = array[0];
    }
    public static void WriteInt16BigEndian(short a, byte[] buffer, int index)
    {
        buffer[index] = (byte)(a >> 8);
        buffer[index + 1] = (byte)a;
    }
    public static void WriteUInt16BigEndian(ushort a, byte[] buffer, int index)
    {
        buffer[index] = (byte)(a >> 8);
        buffer[index + 1] = (byte)a;
    }
    /// <summary>
    /// Rejects a null buffer, then requires a non-negative offset with offset+8 inside the buffer,
    /// e.g. a 10-byte buffer accepts offsets 0 to 2; every Read method repeats these checks with
    /// its own width.
    /// </summary>
    public static long ReadInt64BigEndian(byte[] buffer, int offset)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923326569));
        }
        if (offset < 0 || offset + 8 > buffer.Length)
        {
            // Every range check in this class passes this same lookup as the exception message;
            // only the parameter-name lookup differs per method.
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923326564), ResourceStrings2.GetString(-923326623));
        }
        // Each byte is cast to long before shifting because an int shift uses only the low five
        // bits of the count, so without the casts << 56 would act as << 24; the last byte widens
        // implicitly.
        return (long)buffer[offset] << 56 | (long)buffer[offset + 1] << 48 | (long)buffer[offset + 2] << 40 | (long)buffer[offset + 3] << 32 | (long)buffer[offset + 4] << 24 | (long)buffer[offset + 5] << 16 | (long)buffer[offset + 6] << 8 | buffer[offset + 7];
    }
    public static ulong ReadUInt64BigEndian(byte[] buffer, int offset)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923326638));
        }
        if (offset < 0 || offset + 8 > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923326681), ResourceStrings2.GetString(-923326623));
        }
        // Same composition as ReadInt64BigEndian but in ulong, so a leading 0xFF byte gives a
        // large positive value instead of a negative one.
        return (ulong)buffer[offset] << 56 | (ulong)buffer[offset + 1] << 48 | (ulong)buffer[offset + 2] << 40 | (ulong)buffer[offset + 3] << 32 | (ulong)buffer[offset + 4] << 24 | (ulong)buffer[offset + 5] << 16 | (ulong)buffer[offset + 6] << 8 | buffer[offset + 7];
    }
    public static int ReadInt32BigEndian(byte[] buffer, int offset)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923326676));
        }
        if (offset < 0 || offset + 4 > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923326671), ResourceStrings2.GetString(-923326623));
        }
        // Bytes promote to int, so a leading byte of 0x80 or more sets the sign bit: FF FF FF FE
        // reads as -2.
        return buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3];
    }
    public static float ReadSingleBigEndian(byte[] buffer, int offset)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923326714));
        }
        if (offset < 0 || offset + 4 > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923326709), ResourceStrings2.GetString(-923326623));
        }
        // Puts the four bytes back in BitConverter's order before decoding, the inverse of
        // WriteSingleBigEndian.
        return BitConverter.ToSingle(new byte[4] { buffer[offset + 3], buffer[offset + 2], buffer[offset + 1], buffer[offset] }, 0);
    }
    public static double ReadDoubleBigEndian(byte[] buffer, int offset)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923326704));
        }
        if (offset < 0 || offset + 8 > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322139), ResourceStrings2.GetString(-923326623));
        }
        return BitConverter.ToDouble(new byte[8]
        {
            buffer[offset + 7], buffer[offset + 6], buffer[offset + 5], buffer[offset + 4], buffer[offset + 3], buffer[offset + 2], buffer[offset + 1], buffer[offset]
        }, 0);
    }
    public static uint ReadUInt32BigEndian(byte[] buffer, int offset)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923322134));
        }
        if (offset < 0 || offset + 4 > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322113), ResourceStrings2.GetString(-923326623));
        }
        // The uint casts keep the result unsigned; FF FF FF FE reads as 4294967294 here but -2 in
        // ReadInt32BigEndian.
        return (uint)buffer[offset] << 24 | (uint)buffer[offset + 1] << 16 | (uint)buffer[offset + 2] << 8 | buffer[offset + 3];
    }
    public static short ReadInt16BigEndian(byte[] buffer, int offset)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923322172));
        }
        if (offset < 0 || offset + 2 > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322167), ResourceStrings2.GetString(-923326623));
        }
        // The two bytes combine in an int and the cast to short keeps the low sixteen bits, so FF
        // FE reads as -2.
        return (short)(buffer[offset] << 8 | buffer[offset + 1]);
    }
    public static ushort ReadUInt16BigEndian(byte[] buffer, int offset)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923322146));
        }
        if (offset < 0 || offset + 2 > buffer.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322205), ResourceStrings2.GetString(-923326623));
        }
        // Same combination as ReadInt16BigEndian; the ushort cast makes FF FE read as 65534.
        return (ushort)(buffer[offset] << 8 | buffer[offset + 1]);
    }
}
