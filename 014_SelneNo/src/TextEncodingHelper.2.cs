/*
 * Static helpers for text handling: an unsigned right shift, copying characters from a TextReader
 * into a byte buffer, and UTF-8 conversion in both directions.
 */
using System.IO;
using System.Text;

internal sealed class TextEncodingHelper
{
    public TextEncodingHelper()
    {
    }

    /// <summary>
    /// The cast to uint makes the shift fill with zeros. For example, -1 shifted by 28 gives 15.
    /// </summary>
    public static int UnsignedShiftRight(int value, int count)
    {
        return (int)((uint)value >> count);
    }

    public static int ReadCharsAsBytes(TextReader reader, byte[] buffer, int offset, int count)
    {
        if (buffer.Length == 0)
        {
            return 0;
        }

        char[] chars = new char[buffer.Length];
        int read = reader.Read(chars, offset, count);
        // When no characters are read, the method returns -1 to mark the end of input.
        if (read == 0)
        {
            return -1;
        }

        // Each char keeps only its low 8 bits, so a character above 255 loses its high byte.
        for (int index = offset; index < offset + read; index++)
        {
            buffer[index] = (byte)chars[index];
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
