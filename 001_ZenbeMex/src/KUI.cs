/*
 * Reads and writes strings that begin with a 16-bit header. The low 15 bits of the header hold the
 * character count, and a clear top bit means two bytes per character. v always writes the two-byte
 * form, and c returns the number of bytes v writes.
 */
using System.IO;

internal static class KUI
{
    internal static string d(BinaryReader reader)
    {
        ushort header = reader.ReadUInt16();
        int length = header & 32767;
        bool isUnicode = (header & 32768) == 0;
        if (length > 0)
        {
            int byteCount = isUnicode ? length * 2 : length;
            byte[] bytes = reader.ReadBytes(byteCount);
            return vUb.c(isUnicode).GetString(bytes);
        }

        return string.Empty;
    }

    internal static void v(BinaryWriter writer, string value)
    {
        // When MN.t(value) is false, only a zero header is written, and d reads that back as an
        // empty string.
        if (MN.t(value))
        {
            writer.Write((ushort)value.Length);
            byte[] bytes = vUb.c(true).GetBytes(value);
            writer.Write(bytes);
        }
        else
        {
            writer.Write((ushort)0);
        }
    }

    internal static int c(string value)
    {
        if (MN.t(value))
        {
            // For example, "abc" takes 2 + 3 * 2 = 8 bytes.
            return 2 + value.Length * 2;
        }

        return 2;
    }
}
