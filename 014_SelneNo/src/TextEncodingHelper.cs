/// <summary>
/// Turns raw bytes into text with a chosen code page, then expands inline escape sequences. The
/// decoding methods pick the first nonzero of three code pages, starting from the last argument.
/// They build an Encoding whose unmappable input becomes '\0', decode, and hand the string to
/// UnescapeString. UnescapeString rewrites \U+XXXX escapes to single characters, then \Z=nXXXX
/// escapes to text decoded through a code page, and calls itself again until a pass makes no
/// replacement.
/// </summary>
[Tag]
internal static class TextEncodingHelper
{
    /// <summary>
    /// Passes 0 as the middle preference, so prefferedEncoding is used when nonzero and encoding
    /// otherwise.
    /// </summary>
    public static string DecodeBytes(byte[] strContents, CodePage encoding, CodePage prefferedEncoding, CharsetCode encodingType, bool enableCombiningCharacters)
    {
        return DecodeBytesWithEncoding(strContents, encoding, 0, prefferedEncoding, encodingType, enableCombiningCharacters);
    }

    public static string DecodeBytesWithEncoding(byte[] strContents, CodePage encoding, CodePage secondPrefferedEncoding, CodePage thridPrefferedEncoding, CharsetCode encodingType, bool enableCombiningCharacters)
    {
        // The order is third, then second, then first argument: (A, 0, B) resolves to B and (A, 0,
        // 0) to A.
        CodePage prefferedEncoding = thridPrefferedEncoding;
        if (prefferedEncoding == 0)
        {
            prefferedEncoding = secondPrefferedEncoding;
        }

        if (prefferedEncoding == 0)
        {
            prefferedEncoding = encoding;
        }

        // The replacement fallbacks make undecodable bytes come out as '\0' characters instead of
        // raising an exception.
        return UnescapeString(System.Text.Encoding.GetEncoding(CodePageInfo.GetCodePageNumber(prefferedEncoding), new System.Text.EncoderReplacementFallback("\0"), new System.Text.DecoderReplacementFallback("\0")).GetString(strContents), encodingType, enableCombiningCharacters);
    }

    /// <summary>
    /// Resolves the code page exactly as DecodeBytesWithEncoding does, but returns the Encoding for
    /// callers that encode or decode themselves.
    /// </summary>
    public static System.Text.Encoding GetEncoding(CodePage encoding, CodePage secondPrefferedEncoding, CodePage thridPrefferedEncoding, CharsetCode encodingType)
    {
        CodePage prefferedEncoding = thridPrefferedEncoding;
        if (prefferedEncoding == 0)
        {
            prefferedEncoding = secondPrefferedEncoding;
        }

        if (prefferedEncoding == 0)
        {
            prefferedEncoding = encoding;
        }

        return System.Text.Encoding.GetEncoding(CodePageInfo.GetCodePageNumber(prefferedEncoding), new System.Text.EncoderReplacementFallback("\0"), new System.Text.DecoderReplacementFallback("\0"));
    }

    public static string UnescapeString(string strContents, CharsetCode encodingType, bool enableCombiningCharacters)
    {
        var char1 = default(char);
        int num;
        var text = strContents;
        int num2;
        System.Text.StringBuilder stringBuilder;
        int num4;
        System.Text.StringBuilder stringBuilder2;
        int num5;
        byte[] bytes;
        // Set by either pass whenever an escape is rewritten; it decides whether the result is
        // unescaped once more.
        var replaced = false;
        num = 0;
        num2 = num;
        stringBuilder = new System.Text.StringBuilder();
        do
        {
            num = text.IndexOf("\\U+", num, System.StringComparison.OrdinalIgnoreCase);
            // An escape is handled only if a second backslash precedes it or
            // enableCombiningCharacters is true. Otherwise the loop ends here after
            // AppendSubstring receives the text and num2, so later escapes in this pass are left
            // alone too.
            if (num < 0 || !((num > 0 && text[num - 1] == '\\') | enableCombiningCharacters))
            {
                TextBuilderHelper.AppendSubstring(stringBuilder, text, num2);
                break;
            }

            num4 = 0;
            // With a doubled backslash the start moves back one so both backslashes are consumed,
            // and num4 lengthens the escape from 7 to 8 characters.
            if (num > 0 && text[num - 1] == '\\')
            {
                num4 = 1;
                num--;
            }

            // Seven characters are "\U+" plus four hex digits; an escape cut short at the end of
            // the text stops the scan.
            if (text.Length < num + 7 + num4)
            {
                TextBuilderHelper.AppendSubstring(stringBuilder, text, num2);
                break;
            }

            stringBuilder.Append(text, num2, num - num2);
            // Example: "a\U+0041b" finds the escape at 1, appends "a", parses 0041 as 0x41,
            // appends 'A' and sets num2 to 8, giving "aAb".
            if (ushort.TryParse(text.Substring(num + 3 + num4, 4), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var result2))
            {
                char1 = (char)result2;
                stringBuilder.Append(char1.ToString());
                replaced = true;
                num2 = num + 7 + num4;
            }
            else
            {
                // If parsing fails, num2 stays at the escape, so its literal text is copied along
                // with the next chunk.
                num2 = num;
            }

            // The next search starts two characters past the original backslash, so the same match
            // is not found again.
            num += 2 + num4;
        }
        while (num >= 0);
        text = stringBuilder.ToString();
        num = (num2 = 0);
        stringBuilder2 = new System.Text.StringBuilder();
        while (true)
        {
            num = text.IndexOf("\\Z=", num, System.StringComparison.OrdinalIgnoreCase);
            if (num < 0 || !((num > 0 && text[num - 1] == '\\') | enableCombiningCharacters))
            {
                TextBuilderHelper.AppendSubstring(stringBuilder2, text, num2);
                break;
            }

            num5 = 0;
            if (num > 0 && text[num - 1] == '\\')
            {
                num5 = 1;
                num--;
            }

            // Eight characters: "\Z=", one digit, and four hex digits.
            if (text.Length < num + 8 + num5)
            {
                TextBuilderHelper.AppendSubstring(stringBuilder2, text, num2);
                break;
            }

            stringBuilder2.Append(text, num2, num - num2);
            var text2 = text.Substring(num + 3 + num5, 1);
            var flag = false;
            // Only the digits 1 to 5 are accepted; any other digit leaves the escape as literal
            // text.
            if (ushort.TryParse(text2, out var result) && result >= 1 && result <= 5)
            {
                CodePage encoding;
                // When encodingType is 0 the digit picks the charset; otherwise encodingType
                // overrides the digit.
                if (encodingType == 0)
                {
                    encoding = CharsetResolver2.ParseCharset(text2);
                }
                else
                {
                    encoding = CharsetResolver2.ParseCharsetCode(encodingType);
                }

                if (ushort.TryParse(text.Substring(num + 4 + num5, 4), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var result3))
                {
                    // Example: hex 1234 gives {0x34, 0x12} from BitConverter on a little-endian
                    // host, and the reversal yields {0x12, 0x34}, so the high byte comes first
                    // when the code page decodes it.
                    bytes = System.BitConverter.GetBytes(result3);
                    var array = new byte[bytes.Length];
                    for (var i = 0; i < bytes.Length; i++)
                    {
                        array[i] = bytes[bytes.Length - 1 - i];
                    }

                    stringBuilder2.Append(System.Text.Encoding.GetEncoding(CodePageInfo.GetCodePageNumber(encoding)).GetString(array));
                    replaced = true;
                    flag = true;
                }
            }

            if (!flag)
            {
                num2 = num;
            }
            else
            {
                // On success num2 skips the whole escape, including the extra backslash when num5
                // is 1.
                num2 = num + 8 + num5;
            }

            num += 2 + num5;
        }

        text = stringBuilder2.ToString();
        // A replacement can form a new escape. With enableCombiningCharacters true,
        // "\U+005CU+0041" first becomes "\U+0041", and the recursive call turns that into "A".
        if (replaced)
        {
            return UnescapeString(text, encodingType, enableCombiningCharacters);
        }

        return text;
    }
}
