using System.Collections.Generic;

/// <summary>
/// The big-endian conversions that ByteReader's callers name it for; BigEndianConverter does them.
/// </summary>
internal sealed partial class ByteReader
{
    public static byte[] GetBytes(int value)
    {
        return BigEndianConverter.ToBytes(value);
    }

    public static byte[] GetBytes(uint value)
    {
        return BigEndianConverter.ToBytes(value);
    }

    public static byte[] GetBytes(short value)
    {
        return BigEndianConverter.ToBytes(value);
    }

    public static byte[] GetBytes(ushort value)
    {
        return BigEndianConverter.ToBytes(value);
    }

    public static byte[] GetBytes(long value)
    {
        return BigEndianConverter.ToBytes(value);
    }

    public static byte[] GetBytes(float value)
    {
        return BigEndianConverter.ToBytes(value);
    }

    public static byte[] GetBytes(double value)
    {
        return BigEndianConverter.ToBytes(value);
    }

    public static byte[] GetInt32Bytes(int value)
    {
        return BigEndianConverter.ToBytes(value);
    }

    public static int ReadInt32(IList<byte> data, int offset)
    {
        return BigEndianConverter.ReadInt32(data, offset);
    }

    public static int ToInt32(IList<byte> data, int offset)
    {
        return BigEndianConverter.ReadInt32(data, offset);
    }

    public static int ToInt32BigEndian(IList<byte> data, int offset)
    {
        return BigEndianConverter.ReadInt32(data, offset);
    }

    public static int ToInt32BE(IList<byte> data, int offset)
    {
        return BigEndianConverter.ReadInt32(data, offset);
    }

    public static short ReadInt16(byte[] data, int offset)
    {
        return BigEndianConverter.ReadInt16(data, offset);
    }

    public static short ToInt16BigEndian(byte[] data, int offset)
    {
        return BigEndianConverter.ReadInt16(data, offset);
    }

    public static float ToSingleBigEndian(byte[] data, int offset)
    {
        return BigEndianConverter.ReadSingle(data, offset);
    }

    public static double ToDoubleBigEndian(byte[] data, int offset)
    {
        return BigEndianConverter.ReadDouble(data, offset);
    }
}
