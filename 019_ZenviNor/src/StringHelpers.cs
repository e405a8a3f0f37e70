using System;
using System.Globalization;
using System.IO;
using System.Text;

internal static class StringHelpers
{
    public static bool IsNullOrEmpty([System.Diagnostics.CodeAnalysis.NotNullWhen(false)] string? text)
    {
        return string.IsNullOrEmpty(text);
    }

    public static string Format(this string? format, IFormatProvider? provider, object arg0)
    {
        return Format(format, provider, new[] { arg0 });
    }

    public static string Format(this string? format, IFormatProvider? provider, object arg0, object arg1)
    {
        return Format(format, provider, new[] { arg0, arg1 });
    }

    /// <summary>
    /// Both public Format overloads pack their arguments into an array and end here, so the null
    /// check on format runs before string.Format in every case.
    /// </summary>
    private static string Format(this string? format, IFormatProvider? provider, object?[]? args)
    {
        ArgumentGuard2.ThrowIfNull(format, ResourceStrings2.GetString(-923341998));

        return string.Format(provider, format, args);
    }

    public static bool IsBlank(string? input)
    {
        if (input == null) throw new ArgumentNullException(ResourceStrings2.GetString(-922958839));
        // An empty string counts as not blank. Only a non-empty string made entirely of whitespace
        // returns true.
        if (input.Length == 0) return false;
        for (int i = 0; i < input.Length; i++)
            if (!char.IsWhiteSpace(input[i])) return false;
        return true;
    }

    public static StringWriter CreateInvariantWriter(int capacity)
    {
        return new StringWriter(new StringBuilder(capacity), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The caller must supply a buffer of at least six chars. The char is split into four 4-bit
    /// groups from high to low, and each group goes to DigitMath.ToHexDigit. For example, U+00E9
    /// gives the groups 0, 0, 14, 9.
    /// </summary>
    public static void WriteUnicodeEscape(char c, char[] buffer)
    {
        buffer[0] = '\\';
        buffer[1] = 'u';
        buffer[2] = DigitMath.ToHexDigit(c >> 12 & 0xF);
        buffer[3] = DigitMath.ToHexDigit(c >> 8 & 0xF);
        buffer[4] = DigitMath.ToHexDigit(c >> 4 & 0xF);
        buffer[5] = DigitMath.ToHexDigit(c & 0xF);
    }

    /// <summary>
    /// The bounds are inclusive: U+D800 to U+DBFF here, and U+DC00 to U+DFFF in IsLowSurrogate.
    /// </summary>
    public static bool IsHighSurrogate(char c)
    {
        if (c < '\ud800') return false;
        return c <= '\udbff';
    }

    public static bool IsLowSurrogate(char c)
    {
        if (c < '\udc00') return false;
        return c <= '\udfff';
    }

    public static int IndexOfChar(string s, char value)
    {
        return s.IndexOf(value);
    }

    public static bool StartsWithChar(this string s, char value)
    {
        // The length test makes an empty string return false instead of indexing past the end. A
        // null s still throws on Length.
        return s.Length > 0 && s[0] == value;
    }

    public static bool EndsWithChar(this string s, char value)
    {
        return s.Length > 0 && s[s.Length - 1] == value;
    }
}
