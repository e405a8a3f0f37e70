/*
 * Converts between bytes and strings and compares byte sequences. DecodeAscii decodes ASCII text,
 * then applies one literal replacement and two regular-expression replacements whose patterns come
 * from StringTable. The matching helpers all build on MatchesAt.
 */
using System;
using System.Text.RegularExpressions;

using System.Text;

internal sealed class ByteTextHelper
{
    public ByteTextHelper() { }

    public static string DecodeAscii(byte[] value)
    {
        string text = System.Text.Encoding.ASCII.GetString(value);
        text = text.Replace(StringTable.DecodeString(2109579731), StringTable.DecodeString(2109579739));
        text = System.Text.RegularExpressions.Regex.Replace(text, StringTable.DecodeString(2109579712), StringTable.DecodeString(2109594052));
        return System.Text.RegularExpressions.Regex.Replace(text, StringTable.DecodeString(2109579765), StringTable.DecodeString(2109594052));
    }

    /// <summary>
    /// Each byte becomes the char with the same code, as in Latin-1; for example 0xE9 becomes 'é'.
    /// </summary>
    public static string BytesToLatin1String(byte[] value)
    {
        char[] array = new char[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            array[i] = (char)value[i];
        }
        return new string(array);
    }

    /// <summary>
    /// The cast keeps only the low 8 bits of each char, so characters above U+00FF lose data; for
    /// example U+0141 becomes 0x41.
    /// </summary>
    public static byte[] StringToBytes(string value)
    {
        byte[] array = new byte[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            array[i] = (byte)value[i];
        }
        return array;
    }

    /// <summary>
    /// With equal lengths, only offset 0 leaves room for the whole value, so this amounts to a
    /// byte-by-byte equality check.
    /// </summary>
    public static bool MatchesPattern(byte[] buffer, byte[] value)
    {
        if (buffer.Length != value.Length)
        {
            return false;
        }
        for (int i = 0; i < buffer.Length; i++)
        {
            if (MatchesAt(buffer, i, value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tries every start offset in order and stops at the first full match.
    /// </summary>
    public static bool ContainsPattern(byte[] buffer, byte[] value)
    {
        for (int i = 0; i < buffer.Length; i++)
        {
            if (MatchesAt(buffer, i, value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false without reading when the value would run past the end of the buffer, e.g.
    /// offset 3 with a 2-byte value in a 4-byte buffer.
    /// </summary>
    public static bool MatchesAt(byte[] buffer, int offset, byte[] value)
    {
        if (offset + value.Length > buffer.Length)
        {
            return false;
        }
        for (int i = offset; i < offset + value.Length; i++)
        {
            if (buffer[i] != value[i - offset])
            {
                return false;
            }
        }
        return true;
    }
}
