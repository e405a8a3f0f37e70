/// <summary>
/// Reads and writes unsigned integers at an offset in a byte array, in a fixed byte order.
/// </summary>
internal static class EndianBitConverter
{    internal static void WriteUInt64LittleEndian(ulong value, byte[] data)
    {
        WriteUInt64LittleEndianAt(value, data, 0);
    }


    internal static ushort ReadUInt16LittleEndianAt(byte[] data, int offset)
    {
        return (ushort)(data[offset] | data[offset + 1] << 8);
    }

    internal static uint ReadUInt32LittleEndianAt(byte[] data, int offset)
    {
        return (uint)(data[offset] | data[offset + 1] << 8 | data[offset + 2] << 16 | data[offset + 3] << 24);
    }

    internal static uint ReadUInt32BigEndianAt(byte[] data, int offset)
    {
        return (uint)(data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3]);
    }

    internal static ulong ReadUInt64LittleEndianAt(byte[] data, int offset)
    {
        return ReadUInt32LittleEndianAt(data, offset) | (ulong)ReadUInt32LittleEndianAt(data, offset + 4) << 32;
    }

    internal static void WriteUInt64LittleEndianAt(ulong value, byte[] data, int offset)
    {
        for (int i = 0; i < 8; i++)
            data[offset + i] = (byte)(value >> (8 * i));
    }
}
