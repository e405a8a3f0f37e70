/*
 * Converts 32- and 64-bit integers to and from little-endian byte order whatever the host's byte
 * order is, and reads floats and doubles from byte arrays. On little-endian hosts the BitConverter
 * fast paths are used. Otherwise the bytes are split or assembled by shifts, lowest byte first.
 */
using System;

static class ByteOrderConverter
{
    /// <summary>
    /// Stores value lowest byte first in buffer[offset] through buffer[offset + 3], so the caller
    /// must leave four bytes of room; 0x01020304 is stored as 04 03 02 01.
    /// </summary>
    public static void WriteInt32(int value, byte[] buffer, int offset)
    {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
    }

    /// <summary>
    /// Same layout as WriteInt32 over eight bytes, so the caller must leave eight bytes of room
    /// from offset.
    /// </summary>
    public static void WriteInt64(long value, byte[] buffer, int offset)
    {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
        buffer[offset + 4] = (byte)(value >> 32);
        buffer[offset + 5] = (byte)(value >> 40);
        buffer[offset + 6] = (byte)(value >> 48);
        buffer[offset + 7] = (byte)(value >> 56);
    }

    public static byte[] GetInt32Bytes(int value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return BitConverter.GetBytes(value);
        }
        // On a big-endian host BitConverter would give the reverse order, so the little-endian
        // layout is built by WriteInt32 instead.
        byte[] bytes = new byte[4];
        WriteInt32(value, bytes, 0);
        return bytes;
    }

    public static byte[] GetInt64Bytes(long value)
    {
        if (BitConverter.IsLittleEndian)
        {
            return BitConverter.GetBytes(value);
        }
        // Big-endian host: the eight bytes are laid out by WriteInt64 so the result stays lowest
        // byte first.
        byte[] bytes = new byte[8];
        WriteInt64(value, bytes, 0);
        return bytes;
    }

    public static int ReadInt32(byte[] buffer, int offset)
    {
        if (BitConverter.IsLittleEndian)
        {
            return BitConverter.ToInt32(buffer, offset);
        }
        // The top byte shifted by 24 lands in the sign bit, so the bytes 00 00 00 80 read back as
        // int.MinValue.
        return buffer[offset] | (buffer[offset + 1] << 8) | (buffer[offset + 2] << 0x10) | (buffer[offset + 3] << 0x18);
    }

    public static long ReadInt64(byte[] buffer, int offset)
    {
        if (BitConverter.IsLittleEndian)
        {
            return BitConverter.ToInt64(buffer, offset);
        }
        // Each byte is widened to long before it is shifted, because an int shift count is taken
        // modulo 32 and the upper four bytes would fold onto the lower ones.
        return (long)buffer[offset] | ((long)buffer[offset + 1] << 8) | ((long)buffer[offset + 2] << 0x10) | ((long)buffer[offset + 3] << 0x18) | ((long)buffer[offset + 4] << 0x20) | ((long)buffer[offset + 5] << 0x28) | ((long)buffer[offset + 6] << 0x30) | ((long)buffer[offset + 7] << 0x38);
    }

    public static float ReadSingle(byte[] buffer, int offset)
    {
        if (BitConverter.IsLittleEndian && dya.avvp)
        {
            return BitConverter.ToSingle(buffer, offset);
        }
        // When either check fails, the value is read through a BinaryReader over exactly four
        // bytes from offset, and BinaryReader decodes little-endian on any host.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer, offset, 4, false));
        float ret = reader.ReadSingle();
        reader.Close();
        return ret;
    }

    public static double ReadDouble(byte[] buffer, int offset)
    {
        if (BitConverter.IsLittleEndian && ezo.bdfb)
        {
            return BitConverter.ToDouble(buffer, offset);
        }
        // Same fallback as ReadSingle, reading an eight-byte window.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(buffer, offset, 8, false));
        double ret = reader.ReadDouble();
        reader.Close();
        return ret;
    }
}
