/*
 * Converts integers to and from little-endian byte arrays whatever the host byte order is, and
 * reads little-endian floats. On a little-endian host BitConverter already uses that layout, so it
 * is called directly. Otherwise the bytes are assembled or split with shifts. ReadSingle and
 * ReadDouble take the BitConverter path only when their BitConverterIsSingleLittleEndian or
 * BitConverterIsDoubleLittleEndian flag is also true. Otherwise they use BinaryReader, which
 * always reads little-endian.
 */
using System;
using System.IO;

internal static class EndianConverter
{
    /// <summary>
    /// Writes the least significant byte first; for example, 0x11223344 becomes 44 33 22 11. Each
    /// byte cast keeps only the low 8 bits of the shifted value.
    /// </summary>
    public static void WriteInt32(Int32 value32, byte[] intArr, int startIndex)
    {
        intArr[startIndex] = (byte)value32;
        intArr[startIndex + 1] = (byte)(value32 >> 8);
        intArr[startIndex + 2] = (byte)(value32 >> 16);
        intArr[startIndex + 3] = (byte)(value32 >> 24);
    }


    public static void WriteInt64(Int64 value64, byte[] intArr, int startIndex)
    {
        intArr[startIndex] = (byte)value64;
        intArr[startIndex + 1] = (byte)(value64 >> 8);
        intArr[startIndex + 2] = (byte)(value64 >> 16);
        intArr[startIndex + 3] = (byte)(value64 >> 24);
        intArr[startIndex + 4] = (byte)(value64 >> 32);
        intArr[startIndex + 5] = (byte)(value64 >> 40);
        intArr[startIndex + 6] = (byte)(value64 >> 48);
        intArr[startIndex + 7] = (byte)(value64 >> 56);
    }

    public static byte[] GetInt32Bytes(int int32)
    {
        if (BitConverter.IsLittleEndian)
            return BitConverter.GetBytes(int32);

        var bytes = new byte[4];
        WriteInt32(int32, bytes, 0);
        return bytes;
    }

    public static byte[] GetInt64Bytes(long int64)
    {
        if (BitConverter.IsLittleEndian)
            return BitConverter.GetBytes(int64);

        var bytes = new byte[8];
        WriteInt64(int64, bytes, 0);
        return bytes;
    }

    public static int ReadInt32(byte[] value, int startIndex)
    {
        if (BitConverter.IsLittleEndian)
            return BitConverter.ToInt32(value, startIndex);

        // The byte shifted by 24 supplies the sign bit, so a top byte of 0x80 or more gives a
        // negative result.
        return value[startIndex] | value[startIndex + 1] << 8 | value[startIndex + 2] << 16 | value[startIndex + 3] << 24;
    }

    public static long ReadInt64(byte[] value, int startIndex)
    {
        if (BitConverter.IsLittleEndian)
            return BitConverter.ToInt64(value, startIndex);

        // Each byte is widened to long before shifting, because C# masks an int shift count to 5
        // bits; a shift of 32 on an int would move nothing.
        return value[startIndex] | ((long)value[startIndex + 1] << 8) | ((long)value[startIndex + 2] << 16) | ((long)value[startIndex + 3] << 24) | ((long)value[startIndex + 4] << 32) | ((long)value[startIndex + 5] << 40) | ((long)value[startIndex + 6] << 48) | ((long)value[startIndex + 7] << 56);
    }

    public static Single ReadSingle(byte[] value, int startIndex)
    {
        if (BitConverter.IsLittleEndian && BitConverterIsSingleLittleEndian.Value)
            return BitConverter.ToSingle(value, startIndex);

        // The MemoryStream covers only the 4 bytes starting at startIndex, and BinaryReader
        // decodes them as little-endian.
        var br = new BinaryReader(new MemoryStream(value, startIndex, 4, false));
        var result = br.ReadSingle();
        br.Close();
        return result;
    }

    public static Double ReadDouble(byte[] value, int startIndex)
    {
        if (BitConverter.IsLittleEndian && BitConverterIsDoubleLittleEndian.Value)
            return BitConverter.ToDouble(value, startIndex);

        var br = new BinaryReader(new MemoryStream(value, startIndex, 8, false));
        var result = br.ReadDouble();
        br.Close();
        return result;
    }
}
