/*
 * Reads and writes integers and floating-point values in little-endian byte order whatever the
 * host order is. On a little-endian host the integer methods defer to BitConverter; otherwise
 * WriteInt32, WriteInt64 and the shift expressions place the low byte first. Floats use
 * BitConverter only when a second layout condition also holds, and otherwise go through
 * BinaryReader, which reads little-endian.
 */
using System;
using System.IO;

internal static class EndianBitConverter {
    /// <summary>
    /// Writes the low byte first with no bounds check, so an offset within four bytes of the end
    /// throws; 0x01020304 becomes 04 03 02 01.
    /// </summary>
    public static void WriteInt32(int value, byte[] buffer, int offset) {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
    }

    public static void WriteInt64(long value, byte[] buffer, int offset) {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
        buffer[offset + 4] = (byte)(value >> 32);
        buffer[offset + 5] = (byte)(value >> 40);
        buffer[offset + 6] = (byte)(value >> 48);
        buffer[offset + 7] = (byte)(value >> 56);
    }

    public static byte[] GetInt32Bytes(int value) {
        if (BitConverter.IsLittleEndian) {
            return BitConverter.GetBytes(value);
        }

        byte[] array = new byte[4];
        WriteInt32(value, array, 0);
        return array;
    }

    public static byte[] GetInt64Bytes(long value) {
        if (BitConverter.IsLittleEndian) {
            return BitConverter.GetBytes(value);
        }

        byte[] array = new byte[8];
        WriteInt64(value, array, 0);
        return array;
    }

    public static int ReadInt32(byte[] buffer, int offset) {
        if (BitConverter.IsLittleEndian) {
            return BitConverter.ToInt32(buffer, offset);
        }

        // A set high bit in the fourth byte lands in the sign bit, so FF FF FF FF reads as -1.
        return buffer[offset] | (buffer[offset + 1] << 8) | (buffer[offset + 2] << 16) | (buffer[offset + 3] << 24);
    }

    public static long ReadInt64(byte[] buffer, int offset) {
        if (BitConverter.IsLittleEndian) {
            return BitConverter.ToInt64(buffer, offset);
        }

        // Each byte is widened to long before shifting; on an int, a shift by 32 or more would use
        // only the low five bits of the count and wrap around.
        return buffer[offset] | ((long)buffer[offset + 1] << 8) | ((long)buffer[offset + 2] << 16) | ((long)buffer[offset + 3] << 24) | ((long)buffer[offset + 4] << 32) | ((long)buffer[offset + 5] << 40) | ((long)buffer[offset + 6] << 48) | ((long)buffer[offset + 7] << 56);
    }

    public static float ReadSingle(byte[] buffer, int offset) {
        if (BitConverter.IsLittleEndian && FloatBits.IsExpectedLayout) {
            return BitConverter.ToSingle(buffer, offset);
        }

        // MemoryStream throws if fewer than four bytes follow offset.
        BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer, offset, 4, false));
        float result = binaryReader.ReadSingle();
        binaryReader.Close();
        return result;
    }

    public static double ReadDouble(byte[] buffer, int offset) {
        if (BitConverter.IsLittleEndian && tr.d) {
            return BitConverter.ToDouble(buffer, offset);
        }

        BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer, offset, 8, false));
        double result = binaryReader.ReadDouble();
        binaryReader.Close();
        return result;
    }
}
