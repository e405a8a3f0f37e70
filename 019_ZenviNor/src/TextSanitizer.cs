/*
 * Static helpers that turn raw CAD string bytes into text and tidy that text. DecodeCadText tries
 * three decodings in turn: ASCII after a four-byte marker, then plain ASCII, then UTF-16 when most
 * high bytes are zero. Each result is filtered by StripPattern and passed through
 * ConvertWithCodePage. The other methods each apply one cleaning step, mostly through compiled
 * regexes built once from resource strings.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

internal sealed partial class TextSanitizer
{
    private static readonly Regex StripPattern = new Regex(ResourceStrings2.GetString(-923272463), RegexOptions.Compiled | RegexOptions.CultureInvariant);
    private static readonly Regex KeepPattern = new Regex(ResourceStrings2.GetString(-923272537), RegexOptions.Compiled | RegexOptions.CultureInvariant);
    private static readonly Regex TrailingPattern = new Regex(ResourceStrings2.GetString(-923272604), RegexOptions.Compiled | RegexOptions.CultureInvariant);
    private static readonly Regex FormatCodePattern = new Regex(ResourceStrings2.GetString(-923272588), RegexOptions.Compiled | RegexOptions.CultureInvariant);
    private static readonly Regex FormatGroupPattern = new Regex(ResourceStrings2.GetString(-923272637), RegexOptions.Compiled | RegexOptions.CultureInvariant);
    /// <summary>
    /// Input that starts with FF FE keeps those two bytes and loses only an odd trailing byte, so 5
    /// bytes become a new 4-byte array. Null input, input shorter than 2 bytes, even-length input
    /// and input with any other start are returned as is.
    /// </summary>
    internal static byte[] StripUtf16Bom(byte[] bytes)
    {
        if (bytes == null || bytes.Length < 2)
        {
            return bytes;
        }

        if (bytes[0] == 0xFF && bytes[1] == 0xFE)
        {
            int available = bytes.Length;
            if (available % 2 == 1)
            {
                available--;
            }

            if (available <= 0)
            {
                return Array.Empty<byte>();
            }

            if (available == bytes.Length)
            {
                return bytes;
            }

            var rebuilt = new byte[available];
            Buffer.BlockCopy(bytes, 0, rebuilt, 0, available);
            return rebuilt;
        }

        return bytes;
    }

    internal static string DecodeCadText(byte[] data, ushort codePage)
    {
        data = StripUtf16Bom(data);
        if (data == null || data.Length == 0)
        {
            return null;
        }

        // Scans for the bytes FF FE 01 00 at any offset. The bytes after the first match are
        // decoded as ASCII and returned without trying the other decodings.
        for (int index = 0; index + 3 < data.Length; index++)
        {
            if (data[index] == 0xFF && data[index + 1] == 0xFE && data[index + 2] == 0x01 && data[index + 3] == 0x00)
            {
                int start = index + 4;
                string text = System.Text.Encoding.ASCII.GetString(data, start, data.Length - start);
                text = StripPattern.Replace(text, string.Empty);
                return ConvertWithCodePage(text, codePage);
            }
        }

        string first = System.Text.Encoding.ASCII.GetString(data);
        first = StripPattern.Replace(first, string.Empty);
        first = ConvertWithCodePage(first, codePage);
        // Only a blank ASCII result falls through to the UTF-16 test.
        if (!string.IsNullOrWhiteSpace(first))
        {
            return first;
        }

        int asciiControlChars = 0;
        // Counts zero bytes at odd offsets, which are the high bytes of little-endian UTF-16
        // characters.
        for (int i = 1; i < data.Length; i += 2)
        {
            if (data[i] == 0)
            {
                asciiControlChars++;
            }
        }

        // Needs at least 4 bytes and zeros in 80% of the pairs, rounded down. For 10 bytes,
        // (10/2)*8/10 = 4, so 4 of the 5 high bytes must be zero.
        if (data.Length >= 4 && asciiControlChars >= (data.Length / 2) * 8 / 10)
        {
            return ConvertWithCodePage(System.Text.Encoding.Unicode.GetString(data), codePage);
        }

        return null;
    }
    /// <summary>
    /// Cuts the text after the first quoted section when a non-whitespace character follows the
    /// closing quote: 'x"ab"cd' becomes 'x"ab"'. 'x"ab" cd' and text with fewer than two quotes
    /// stay unchanged.
    /// </summary>
    internal static string TrimAfterClosingQuote(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        int openIndex = text.IndexOf('"');
        if (openIndex < 0)
        {
            return text;
        }

        int closeIndex = text.IndexOf('"', openIndex + 1);
        if (closeIndex < 0)
        {
            return text;
        }

        int nextIndex = closeIndex + 1;
        if (nextIndex < text.Length && !char.IsWhiteSpace(text[nextIndex]))
        {
            return text.Substring(0, closeIndex + 1);
        }

        return text;
    }
    internal static string CleanTextValue(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return text;
        }

        // Text matching KeepPattern is returned as is. Other text loses its TrailingPattern
        // matches and its trailing whitespace.
        if (KeepPattern.IsMatch(text))
        {
            return text;
        }

        string result = TrailingPattern.Replace(text, string.Empty).TrimEnd(Array.Empty<char>());
        return result;
    }

    internal static string RemoveFormatCodes(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        // FormatCodePattern runs first, so FormatGroupPattern sees the text with those matches
        // already removed.
        text = FormatCodePattern.Replace(text, string.Empty);
        text = FormatGroupPattern.Replace(text, string.Empty);
        return text;
    }

    internal static string ReplaceEscapeSequences(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        // Six replacements, applied left to right, map pairs of resource strings onto three
        // replacement strings. Each step sees the output of the steps before it.
        string text = value.Replace(ResourceStrings2.GetString(-923310308), ResourceStrings2.GetString(-923310246)).Replace(ResourceStrings2.GetString(-923310314), ResourceStrings2.GetString(-923310246)).Replace(ResourceStrings2.GetString(-923310336), ResourceStrings2.GetString(-923272661)).Replace(ResourceStrings2.GetString(-923310278), ResourceStrings2.GetString(-923272661))
            .Replace(ResourceStrings2.GetString(-923305730), ResourceStrings2.GetString(-923310210))
            .Replace(ResourceStrings2.GetString(-923305752), ResourceStrings2.GetString(-923310210));

        return text;
    }

    internal static string RemoveTrailingMarker(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return value;
        }

        // The checks ignore trailing whitespace. If the trimmed text ends with a resource marker,
        // the original value is returned untouched.
        string text = value.TrimEnd(Array.Empty<char>());
        if (text.EndsWith(ResourceStrings2.GetString(-923309250), StringComparison.Ordinal))
        {
            return value;
        }

        int length = text.Length;
        // Whitespace followed by two uppercase letters loses the last letter, so 'SIZE AB' becomes
        // 'SIZE A'. Shorter text and other endings return the original value.
        if (length >= 3 && char.IsWhiteSpace(text[length - 3]) && char.IsUpper(text[length - 2]) && char.IsUpper(text[length - 1]))
        {
            char c = text[length - 2];
            string text2 = text.Substring(0, length - 2) + c;
            return text2.TrimEnd(Array.Empty<char>());
        }

        return value;
    }
}
