/*
 * Static helpers for unsigned right shifts on int and long, copying characters from a TextReader
 * into bytes, and UTF-8 conversion through Encoding.UTF8.
 */
using System.IO;
using System.Text;

internal sealed class Utf8Helpers
{
    public static int ShiftRightUnsigned(int value, int shift)
    {
        // Casting to uint first shifts zeros in from the left. For example, -8 shifted by 1 gives
        // 2147483644, not -4.
        return (int)((uint)value >> shift);
    }

    public static long ShiftRightUnsigned(long value, int shift)
    {
        return (long)((ulong)value >> shift);
    }

    public static int ReadBytes(TextReader reader, byte[] buffer, int offset, int count)
    {
        if (buffer.Length == 0)
        {
            return 0;
        }

        char[] chars = new char[buffer.Length];
        int read = reader.Read(chars, offset, count);
        if (read == 0)
        {
            return -1;
        }

        // Each char is cast to byte, keeping only its low 8 bits. An empty buffer returns 0, while
        // end of input returns -1.
        for (int i = offset; i < offset + read; i++)
        {
            buffer[i] = (byte)chars[i];
        }

        return read;
    }

    internal static byte[] GetUtf8Bytes(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    internal static char[] GetUtf8Chars(byte[] bytes)
    {
        return Encoding.UTF8.GetChars(bytes);
    }
}
