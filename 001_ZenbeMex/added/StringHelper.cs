using System;
using System.Text;

/// <summary>
/// String and character tests and conversions shared by the readers and writers.
/// </summary>
internal static class StringHelper
{    internal static bool HasText(string value)
    {
        return IsValid(value);
    }

    internal static bool IsNotNullOrEmpty(string value)
    {
        return IsValid(value);
    }

    internal static bool HasValue(string value)
    {
        return IsValid(value);
    }

    internal static bool HasPrefix(string value, string prefix)
    {
        return value != null && value.StartsWith(prefix, StringComparison.Ordinal);
    }

    internal static byte[] DecodeBase64(string text)
    {
        return Convert.FromBase64String(text);
    }


    /// <summary>
    /// True when the string holds at least one character.
    /// </summary>
    internal static bool IsValid(string value)
    {
        return !string.IsNullOrEmpty(value);
    }

    internal static bool dwlf(string value)
    {
        return !string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// Ordinal ordering of two strings: negative when first sorts before second.
    /// </summary>
    internal static int IsValid(string first, string second)
    {
        return string.CompareOrdinal(first, second);
    }

    /// <summary>
    /// True for an ASCII letter or digit.
    /// </summary>
    internal static bool IsValid(int c)
    {
        return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
    }

    internal static bool dwlh(int c)
    {
        return IsValid(c);
    }

    /// <summary>
    /// True for a hexadecimal digit.
    /// </summary>
    internal static bool IsHexDigit(char c)
    {
        return HexDigitValue(c) >= 0;
    }

    /// <summary>
    /// The value of a hexadecimal digit, or -1 for any other character.
    /// </summary>
    internal static int HexDigitValue(char c)
    {
        if (c >= '0' && c <= '9')
            return c - '0';
        if (c >= 'a' && c <= 'f')
            return c - 'a' + 10;
        if (c >= 'A' && c <= 'F')
            return c - 'A' + 10;
        return -1;
    }

    internal static bool IsWhiteSpace(char c)
    {
        return char.IsWhiteSpace(c);
    }

    internal static bool IsPunctuation(int c)
    {
        return char.IsPunctuation((char)c);
    }

    internal static bool EqualsOrdinal(string first, string second)
    {
        return string.Equals(first, second, StringComparison.Ordinal);
    }

    /// <summary>
    /// Two hexadecimal digits for each of count bytes from offset, in upper case when upperCase is set.
    /// </summary>
    internal static string ToHex(byte[] bytes, int offset, int count, bool upperCase)
    {
        StringBuilder builder = new StringBuilder(count * 2);
        string format = upperCase ? "X2" : "x2";
        for (int i = offset; i < offset + count; i++)
            builder.Append(bytes[i].ToString(format));
        return builder.ToString();
    }

    internal static string ToHexString(byte[] bytes, int offset, int count, bool upperCase)
    {
        return ToHex(bytes, offset, count, upperCase);
    }
}
