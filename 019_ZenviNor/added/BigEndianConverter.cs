using System;

/// <summary>
/// Reads and writes numbers in big-endian byte order (most significant byte first).
/// </summary>
internal static class BigEndianConverter
{
    public static short ReadInt16BigEndian(byte[] buffer, int offset)
    {
        return (short)(buffer[offset] << 8 | buffer[offset + 1]);
    }

    public static ushort ReadUInt16BigEndian(byte[] buffer, int offset)
    {
        return (ushort)(buffer[offset] << 8 | buffer[offset + 1]);
    }

    public static int ReadInt32BigEndian(byte[] buffer, int offset)
    {
        return buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3];
    }

    public static uint ReadUInt32BigEndian(byte[] buffer, int offset)
    {
        return (uint)ReadInt32BigEndian(buffer, offset);
    }

    public static long ReadInt64BigEndian(byte[] buffer, int offset)
    {
        return (long)ReadUInt32BigEndian(buffer, offset) << 32 | ReadUInt32BigEndian(buffer, offset + 4);
    }

    public static float ReadSingleBigEndian(byte[] buffer, int offset)
    {
        return BitConverter.ToSingle(BitConverter.GetBytes(ReadInt32BigEndian(buffer, offset)), 0);
    }

    public static double ReadDoubleBigEndian(byte[] buffer, int offset)
    {
        return BitConverter.Int64BitsToDouble(ReadInt64BigEndian(buffer, offset));
    }

    public static void WriteInt16BigEndian(short value, byte[] buffer, int offset)
    {
        buffer[offset] = (byte)(value >> 8);
        buffer[offset + 1] = (byte)value;
    }

    public static void WriteUInt16BigEndian(ushort value, byte[] buffer, int offset)
    {
        WriteInt16BigEndian((short)value, buffer, offset);
    }

    public static void WriteInt32BigEndian(int value, byte[] buffer, int offset)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }

    public static void WriteUInt32BigEndian(uint value, byte[] buffer, int offset)
    {
        WriteInt32BigEndian((int)value, buffer, offset);
    }

    public static void WriteSingleBigEndian(float value, byte[] buffer, int offset)
    {
        WriteInt32BigEndian(BitConverter.ToInt32(BitConverter.GetBytes(value), 0), buffer, offset);
    }

    public static void WriteDoubleBigEndian(double value, byte[] buffer, int offset)
    {
        long bits = BitConverter.DoubleToInt64Bits(value);
        WriteInt32BigEndian((int)(bits >> 32), buffer, offset);
        WriteInt32BigEndian((int)bits, buffer, offset + 4);
    }

    public static byte[] Int16ToBigEndianBytes(short value)
    {
        byte[] bytes = new byte[2];
        WriteInt16BigEndian(value, bytes, 0);
        return bytes;
    }

    public static byte[] UInt16ToBigEndianBytes(ushort value)
    {
        return Int16ToBigEndianBytes((short)value);
    }

    public static byte[] Int32ToBigEndianBytes(int value)
    {
        byte[] bytes = new byte[4];
        WriteInt32BigEndian(value, bytes, 0);
        return bytes;
    }

    public static byte[] UInt32ToBigEndianBytes(uint value)
    {
        return Int32ToBigEndianBytes((int)value);
    }

    public static byte[] Int64ToBigEndianBytes(long value)
    {
        byte[] bytes = new byte[8];
        WriteInt32BigEndian((int)(value >> 32), bytes, 0);
        WriteInt32BigEndian((int)value, bytes, 4);
        return bytes;
    }

    public static byte[] SingleToBigEndianBytes(float value)
    {
        byte[] bytes = new byte[4];
        WriteSingleBigEndian(value, bytes, 0);
        return bytes;
    }

    public static byte[] DoubleToBigEndianBytes(double value)
    {
        byte[] bytes = new byte[8];
        WriteDoubleBigEndian(value, bytes, 0);
        return bytes;
    }
}
