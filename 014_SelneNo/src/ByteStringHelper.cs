/*
 * Converts between byte arrays and strings at one byte per character, rewrites fixed markup
 * fragments in ASCII-decoded text, and searches byte arrays for a pattern through MatchesAt.
 */
using System;
using System.Text.RegularExpressions;

internal sealed class ByteStringHelper
{
    public static string DecodeAsciiText(byte[] b)
    {
        // ASCII decoding turns bytes above 0x7F into '?' before the replacements run.
        string text = System.Text.Encoding.ASCII.GetString(b);

        text = text.Replace($"Microsoft.Math.Controls.MathML\n\t<math xmlns=\"http://www.w3.org/1998/Math/MathML\">\n", "<math xmlns=\"http://www.w3.org/1998/Math/MathML\">");
        text = Regex.Replace(text, "ctffindplot.patched.avi", "<img");
        text = Regex.Replace(text, "</image>", "<img");
        return text;
    }
    public static string BytesToString(byte[] data)
    {
        // Each byte becomes the char with the same code, 0 to 255, so StringToBytes reverses it
        // exactly.
        char[] array = new char[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            array[i] = (char)data[i];
        }
        return new string(array);
    }
    public static byte[] StringToBytes(string src)
    {
        byte[] array = new byte[src.Length];
        for (int i = 0; i < src.Length; i++)
        {
            // The cast keeps only the low 8 bits, so chars above U+00FF do not round-trip.
            array[i] = (byte)src[i];
        }
        return array;
    }
    public static bool ContainsSequence(byte[] data, byte[] pattern)
    {
        // With equal lengths only index 0 can satisfy MatchesAt, so this acts as an equality test.
        // Two empty arrays return false because the loop never runs.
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
        // An empty pattern matches at index 0 of any non-empty data; empty data always returns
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
    public static bool MatchesAt(byte[] data, int idx, byte[] pattern)
    {
        // Rejects positions where the pattern would run past the end, e.g. a 3-byte pattern at
        // index 8 of 10 bytes.
        if (idx + pattern.Length > data.Length)
        {
            return false;
        }
        for (int i = idx; i < idx + pattern.Length; i++)
        {
            if (data[i] != pattern[i - idx])
            {
                return false;
            }
        }
        return true;
    }
}
