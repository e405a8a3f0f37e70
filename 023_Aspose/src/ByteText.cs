/*
 * Byte and string helpers: byte-for-char conversions in both directions, ASCII decoding with
 * resource-driven cleanup, and byte-pattern search built on MatchesAt.
 */
using System.Text;
using System.Text.RegularExpressions;

internal sealed class ByteText
{
    public ByteText()
    {
    }

    public static string DecodeAscii(byte[] bytes)
    {
        // The regex patterns come from resources; both regex passes use the same replacement and
        // run in this order after the literal replacement.
        string text = Encoding.ASCII.GetString(bytes).Replace(ResourceStrings.GetString(-1405624143), ResourceStrings.GetString(-1405624135));
        text = Regex.Replace(text, ResourceStrings.GetString(-1405624114), ResourceStrings.GetString(-1405620652));
        return Regex.Replace(text, ResourceStrings.GetString(-1405624101), ResourceStrings.GetString(-1405620652));
    }

    public static string ToLatin1String(byte[] bytes)
    {
        char[] chars = new char[bytes.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            // Each byte becomes the char with the same code, so ToBytes reverses this exactly.
            chars[i] = (char)bytes[i];
        }
        return new string(chars);
    }

    public static byte[] ToBytes(string text)
    {
        byte[] bytes = new byte[text.Length];
        for (int i = 0; i < text.Length; i++)
        {
            bytes[i] = (byte)text[i];
        }
        return bytes;
    }

    public static bool Contains(byte[] data, byte[] pattern)
    {
        // Equal lengths leave only index 0 able to match, so this tests for identical bytes; two
        // empty arrays give false.
        if (data.Length != pattern.Length)
        {
            return false;
        }
        for (int i = 0; i < data.Length; i++)
        {
            if (MatchesAt(data, i, pattern))
            {
                return true;
            }
        }
        return false;
    }

    public static bool ContainsPattern(byte[] data, byte[] pattern)
    {
        // An empty pattern matches at index 0 of any non-empty data; empty data always gives
        // false.
        for (int i = 0; i < data.Length; i++)
        {
            if (MatchesAt(data, i, pattern))
            {
                return true;
            }
        }
        return false;
    }

    public static bool MatchesAt(byte[] data, int start, byte[] pattern)
    {
        // Patterns running past the end of data fail here rather than indexing out of range.
        if (start + pattern.Length > data.Length)
        {
            return false;
        }
        for (int i = start; i < start + pattern.Length; i++)
        {
            if (data[i] != pattern[i - start])
            {
                return false;
            }
        }
        return true;
    }
}
