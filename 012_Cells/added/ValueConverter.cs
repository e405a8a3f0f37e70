using System;

// Little-endian number writes into byte buffers and conversions of boxed cell values.
internal static class ValueConverter
{
    internal static int WriteInt16(byte[] buffer, int offset, short value)
    {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        return 2;
    }

    internal static int WriteInt32(byte[] buffer, int offset, int value)
    {
        Array.Copy(BitConverter.GetBytes(value), 0, buffer, offset, 4);
        return 4;
    }

    internal static int WriteDouble(byte[] buffer, int offset, double value)
    {
        Array.Copy(BitConverter.GetBytes(value), 0, buffer, offset, 8);
        return 8;
    }

    internal static int ToInt32FromObject(object value)
    {
        return Convert.ToInt32(value);
    }

    internal static double ToDoubleFromObject(object value)
    {
        return Convert.ToDouble(value);
    }

    internal static bool ToBooleanFromObject(object value)
    {
        return Convert.ToBoolean(value);
    }

    internal static short Int32ToInt16(int value)
    {
        return (short)value;
    }
}
