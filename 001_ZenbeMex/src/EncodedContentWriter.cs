using System;
using System.IO;
using System.Text;

/// <summary>
/// Writes text content to a stream, decoding it according to its transfer encoding.
/// </summary>
internal sealed class EncodedContentWriter
{
    /// <summary>
    /// Decodes the given part of the text with the named transfer encoding and writes the bytes.
    /// </summary>
    internal static void WriteEncoded(Stream stream, string text, int start, int length, string transferEncoding)
    {
        // The name must match exactly; any other name falls through to writing each character as
        // one byte.
        if (transferEncoding == StringTable.cgza(1247790101))
        {
            WriteQuotedPrintable(stream, text, start, length);
        }
        else if (transferEncoding == StringTable.cgza(1247037897))
        {
            // Base64 input is first cut to whole four-character groups, so
            // Convert.FromBase64String gets no partial group or trailing text. Anything past the
            // cut is never written.
            int validLength = GetBase64Length(text, start, length);
            WriteBase64(stream, text, start, validLength);
        }
        else
        {
            WriteRaw(stream, text, start, length);
        }
    }

    /// <summary>
    /// Decodes quoted-printable text and writes the bytes.
    /// </summary>
    internal static void WriteQuotedPrintable(Stream stream, string text, int start, int length)
    {
        int pos = start;
        int end = start + length;
        while (pos < end)
        {
            char c = text[pos];
            pos++;
            // An "=" needs two more characters inside the range. In the last two positions it is
            // written as a literal byte.
            if (c == '=' && pos + 1 < end)
            {
                char high = text[pos];
                char low = text[pos + 1];
                pos += 2;
                // "=" followed by CR LF is a soft line break and writes nothing.
                if (high != '\r' || low != '\n')
                {
                    if (StringHelper.IsHexDigit(high) && StringHelper.IsHexDigit(low))
                    {
                        // The first character gives the high four bits and the second the low four
                        // bits of one byte.
                        int value = StringHelper.HexDigitValue(high) * 16 + StringHelper.HexDigitValue(low);
                        stream.WriteByte((byte)value);
                    }
                    else
                    {
                        // For an invalid escape only the "=" is written. The two characters after
                        // it were already consumed and are dropped.
                        stream.WriteByte((byte)'=');
                    }
                }
            }
            else
            {
                // The byte cast keeps only the low eight bits of characters above 255.
                stream.WriteByte((byte)c);
            }
        }
    }

    /// <summary>
    /// Decodes base64 text and writes the bytes.
    /// </summary>
    internal static void WriteBase64(Stream stream, string text, int start, int length)
    {
        byte[] bytes = Convert.FromBase64String(text.Substring(start, length));
        stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Returns the encoding with the given name or null if there is none.
    /// </summary>
    internal static Encoding GetEncodingByName(string name)
    {
        Encoding encoding = null;
        // An empty name returns null without a lookup. A null name throws here. An unknown name is
        // caught, so null means "no such encoding".
        if (name.Length != 0)
        {
            try
            {
                encoding = Encoding.GetEncoding(name);
            }
            catch (ArgumentException)
            {
            }
        }
        return encoding;
    }

    /// <summary>
    /// Returns the length of the leading part of the text that forms complete base64 groups.
    /// </summary>
    private static int GetBase64Length(string text, int start, int length)
    {
        // Scanning stops at the first character outside the alphabet, at a third "=", or at any
        // character after padding. Line breaks count toward the length but not toward the groups.
        // Example: "QUJDRA" has 6 significant characters, 6 % 4 = 2, so the last two are trimmed
        // and 4 is returned.
        int count = 0;
        int significant = 0;
        int padding = 0;
        while (count < length)
        {
            char c = text[start + count];
            if (!IsBase64Char(c))
                break;

            if (c == '=')
            {
                padding++;
                if (padding > 2)
                    break;
            }
            else if (padding > 0)
            {
                break;
            }

            count++;
            if (!IsLineBreak(c))
                significant++;
        }

        int excess = significant % 4;
        while (excess > 0 && count > 0)
        {
            // Trailing line breaks are removed without reducing the excess.
            char c = text[start + count - 1];
            count--;
            if (!IsLineBreak(c))
                excess--;
        }
        return count;
    }

    private static bool IsBase64Char(char c)
    {
        return StringHelper.dwlh((int)c) || c == '+' || c == '/' || c == '=' || IsLineBreak(c);
    }

    /// <summary>
    /// Writes each character of the text as a single byte.
    /// </summary>
    private static void WriteRaw(Stream stream, string text, int start, int length)
    {
        int pos = start;
        int end = start + length;
        while (pos < end)
        {
            // Same truncation as quoted-printable: each character becomes its low byte.
            stream.WriteByte((byte)text[pos++]);
        }
    }

    private static bool IsLineBreak(char c)
    {
        return c == '\r' || c == '\n';
    }
}
