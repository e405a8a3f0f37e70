/*
 * Converts between strings, char arrays and byte arrays. Byte-per-char helpers map each code unit
 * directly; the others use the ASCII and UTF-8 encodings from System.Text.
 */
using System;
using System.Text;

internal sealed class TextEncodingHelper
{
    /// <summary>
    /// Uses ordinal string equality; an empty array gives false.
    /// </summary>
    internal static bool ContainsString(string value, string[] candidates)
    {
        foreach (string candidate in candidates)
            if (value == candidate)
                return true;

        return false;
    }
    public static string BytesToCharString(byte[] barr)
    {
        char[] carr = new char[barr.Length];
        for (int i = 0; i < carr.Length; i++)
        {
            // Each byte becomes the char with the same code, so 65 becomes 'A'. Bytes above 127
            // map to U+0080 through U+00FF.
            carr[i] = Convert.ToChar(barr[i]);
        }
        return new string(carr);
    }
    public static byte[] CharsToBytes(char[] carr)
    {
        byte[] barr = new byte[carr.Length];
        for (int i = 0; i < barr.Length; i++)
        {
            // Convert.ToByte throws OverflowException for any char above 255, so this only works
            // for text in that range.
            barr[i] = Convert.ToByte(carr[i]);
        }
        return barr;
    }
    public static byte[] StringToBytes(string str)
    {
        byte[] barr = new byte[str.Length];
        for (int i = 0; i < barr.Length; i++)
        {
            // Same rule as CharsToBytes: a char above 255 throws.
            barr[i] = Convert.ToByte(str[i]);
        }
        return barr;
    }
    public static string AsciiBytesToString(byte[] barr)
    {
        // Encoding.ASCII turns bytes above 127 into '?'.
        return Encoding.ASCII.GetString(barr, 0, barr.Length);
    }
    public static byte[] AsciiCharsToBytes(char[] carr)
    {
        return Encoding.ASCII.GetBytes(carr);
    }
    public static byte[] AsciiStringToBytes(string str)
    {
        // Chars outside ASCII become '?' bytes, so the output length equals the input length.
        return Encoding.ASCII.GetBytes(str);
    }
    public static string Utf8BytesToString(byte[] barr)
    {
        return Encoding.UTF8.GetString(barr, 0, barr.Length);
    }
    public static byte[] Utf8CharsToBytes(char[] carr)
    {
        return Encoding.UTF8.GetBytes(carr);
    }
    public static byte[] Utf8StringToBytes(string str)
    {
        return Encoding.UTF8.GetBytes(str);
    }
}
