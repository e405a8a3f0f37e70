using System;

/// <summary>
/// Handles data conversions from <see cref="System.Byte" />[] to numerical type.
/// </summary>
internal static class BigEndianConverter
{
    /// <summary> computes 4 bytes data (4-bytes array or 8-bytes array) value </summary>
    /// <param name="data"> the numerical value </param>
    /// <returns>double numeric value</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">thrown for any array that is not of length 4 or 8.</exception>
    public static double ToDoubleBigEndian(byte[] data) {
        if (BitConverter.IsLittleEndian)
        {
            byte[] bytes = new byte[data.Length];
            Array.Copy(data, bytes, data.Length);
            Array.Reverse(bytes);
            data = bytes;
        }
        if (data.Length == 4)
        {
            return BitConverter.ToSingle(data, 0);
        }
        if (data.Length == 8)
        {
            return BitConverter.ToDouble(data, 0);
        }
        throw new ArgumentOutOfRangeException("data", "4 or 8 bytes array expected");
    }

    /// <summary> make signed long data (0 - 4 bytes array) value </summary>
    /// <param name="data"> the 0 - 4 bytes array </param>
    /// <returns>numerical equivalent</returns>
    public static long ToInt64BigEndian(byte[] data) {
        if (data.Length == 0)
            return 0L;

        long val = 0L;
        long bitSize = 8 * (data.Length - 1);
        for (int i = 0; i < data.Length; i++)
        {
            val |= (data[i] << (int)bitSize);
            bitSize -= 8;
        }
        return val;
    }

    /// <summary> make unsigned long data value </summary>
    /// <param name="data"> the 0 - 4 bytes array </param>
    /// <returns>numerical equivalent</returns>
    public static ulong ToUInt64BigEndian(byte[] data) {
        if (data == null)
            return 0L;

        ulong val = 0L;
        long bitSize = 8 * (data.Length - 1);
        for (int i = 0; i < data.Length; i++)
        {
            val |= (ulong)((((long)data[i]) & 0xFF) << (int)bitSize);
            bitSize -= 8;
        }
        return val;
    }
}
