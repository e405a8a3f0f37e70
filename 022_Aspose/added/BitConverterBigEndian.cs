using System.Collections.Generic;

/// <summary>
/// Big-endian reads and writes at an index of a byte array, as its callers name them; BigEndianConverter does them.
/// </summary>
internal static class BitConverterBigEndian
{
    public static short ToInt16(byte[] data, int index)
    {
        return BigEndianConverter.ReadInt16(data, index);
    }

    public static int ToInt32(byte[] data, int index)
    {
        return BigEndianConverter.ReadInt32((IList<byte>)data, index);
    }

    public static float ToSingle(byte[] data, int index)
    {
        return BigEndianConverter.ReadSingle(data, index);
    }

    public static double ToDouble(byte[] data, int index)
    {
        return BigEndianConverter.ReadDouble(data, index);
    }

    public static void GetBytes(short value, byte[] data, int index)
    {
        BigEndianConverter.WriteBytes(value, data, (long)index);
    }

    public static void GetBytes(ushort value, byte[] data, int index)
    {
        BigEndianConverter.WriteBytes(value, data, index);
    }

    public static void GetBytes(int value, byte[] data, int index)
    {
        BigEndianConverter.WriteBytes(value, (IList<byte>)data, index);
    }

    public static void GetBytes(uint value, byte[] data, int index)
    {
        BigEndianConverter.WriteBytes(value, data, (long)index);
    }

    public static void GetBytes(float value, byte[] data, int index)
    {
        BigEndianConverter.WriteBytes(value, data, index);
    }

    public static void GetBytes(double value, byte[] data, int index)
    {
        BigEndianConverter.WriteBytes(value, data, index);
    }
}
