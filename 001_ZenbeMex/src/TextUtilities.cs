/*
 * Groups static text helpers: ASCII and Unicode character tests, whitespace and index scans over
 * strings and StringBuilders, ordinal case-insensitive comparison, hex and Base64 conversion, and
 * case conversion. Hand-written index scans such as FirstNonWhitespaceIndexFrom return -1 when
 * nothing matches or the input is null, while helpers such as IsAllSpaces or Reverse use their
 * argument without a null check. The private CompareIgnoreCase routine backs EqualsExact,
 * IsPrefixIgnoreCase and CompareAsStrings, and the HexDigits table backs every hex encoder. Fixed
 * output text such as suffixes, formats and exception messages comes from StringTable lookups.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Character, string and encoding helpers.
/// </summary>
internal static class TextUtilities
{
    /// <summary>
    /// Indexed by a 4-bit nibble (0..15), so hex output is always uppercase; ByteToHexChars relies
    /// on the index never exceeding 15.
    /// </summary>
    private static readonly char[] HexDigits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

    public static char ToLowerAscii(char c)
    {
        // Only 'A'..'Z' are changed; non-ASCII letters pass through untouched, unlike
        // char.ToLower.
        if (!IsUpperAscii(c))
        {
            return c;
        }
        // Shifts by the fixed distance between the two ASCII ranges, e.g. 'C' (67) - 'A' (65) +
        // 'a' (97) = 'e'... rather 99, which is 'c'.
        return (char)(c - 'A' + 'a');
    }

    public static bool HasNoUpperAscii(string text)
    {
        // A null string counts as having no uppercase letters.
        if (text == null)
        {
            return true;
        }
        foreach (char c in text)
        {
            if (IsUpperAscii(c))
            {
                return false;
            }
        }
        return true;
    }

    public static string ToLowerAsciiString(string text)
    {
        int index = 0;
        // First pass only finds the first uppercase ASCII character; if there is none the same
        // string instance is returned without allocating.
        for (; index < text.Length; index++)
        {
            if (IsUpperAscii(text[index]))
            {
                break;
            }
        }
        if (index == text.Length)
        {
            return text;
        }
        char[] chars = new char[text.Length];
        // Characters before the first uppercase one are already lowercase-safe, so they are copied
        // as is and the loop resumes at that index.
        text.CopyTo(0, chars, 0, index);
        for (; index < text.Length; index++)
        {
            chars[index] = ToLowerAscii(text[index]);
        }
        return new string(chars);
    }

    public static bool IsVisibleChar(char c)
    {
        return TextPredicates.IsVisibleChar(c);
    }

    public static bool HasContent(string text)
    {
        return !string.IsNullOrEmpty(text);
    }

    public static string TruncateWithEllipsis(string text, int maxLength)
    {
        // A non-positive maxLength or a null/empty text yields string.Empty rather than null.
        if (maxLength > 0 && HasContent(text))
        {
            if (maxLength < text.Length)
            {
                // When room allows, keeps maxLength - 3 characters and appends the table suffix;
                // e.g. a 15-character text with maxLength 10 keeps 7 characters. At 3 or less the
                // text is simply cut to maxLength.
                if (maxLength > 3)
                {
                    return text.Substring(0, maxLength - 3) + StringTable.Get(1247179704);
                }
                return text.Substring(0, maxLength);
            }
            return text;
        }
        return string.Empty;
    }

    public static string TakeFirst(string text, int length)
    {
        if (text == null)
        {
            return null;
        }
        // Also covers length equal to the text length, returning the same instance.
        if (text.Length <= length)
        {
            return text;
        }
        return text.Substring(0, length);
    }

    public static string OrEmpty(string text)
    {
        return text ?? string.Empty;
    }

    public static string ToStringOrPlaceholder(this object value)
    {
        // A null value is replaced by a StringTable string before ToString, so the result is never
        // null.
        return (value ?? StringTable.Get(1247030482)).ToString();
    }

    public static int IndexOfIgnoreCase(string text, string value)
    {
        return text.IndexOf(value, StringComparison.OrdinalIgnoreCase);
    }

    public static bool ContainsWithCase(string text, string value, bool ignoreCase)
    {
        return text.IndexOf(value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) >= 0;
    }

    public static bool IsAllSpaces(string text)
    {
        foreach (char c in text)
        {
            if (c != ' ')
            {
                return false;
            }
        }
        return true;
    }

    public static bool IsBlank(string text)
    {
        // True for null, empty or all-whitespace text, since the scan then finds no index.
        return FirstNonWhitespaceIndex(text) == -1;
    }

    public static bool IsAllAscii(string text)
    {
        foreach (char c in text)
        {
            // Any code unit above 127 fails, including each half of a surrogate pair.
            if (c > 127)
            {
                return false;
            }
        }
        return true;
    }

    public static int FirstNonWhitespaceIndex(string text)
    {
        return FirstNonWhitespaceIndexFrom(text, 0);
    }

    public static int FirstNonWhitespaceIndexFrom(string text, int startIndex)
    {
        // A negative startIndex is treated like null input and gives -1 rather than throwing.
        if (text != null && startIndex >= 0)
        {
            for (int i = startIndex; i < text.Length; i++)
            {
                if (!char.IsWhiteSpace(text[i]))
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public static bool IsBlankBuilder(StringBuilder builder)
    {
        return FirstNonWhitespaceIndexOfBuilder(builder) == -1;
    }

    public static int FirstNonWhitespaceIndexOfBuilder(StringBuilder builder)
    {
        if (builder != null)
        {
            for (int i = 0; i < builder.Length; i++)
            {
                if (!char.IsWhiteSpace(builder[i]))
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public static int LastNonWhitespaceIndex(StringBuilder builder)
    {
        if (builder != null)
        {
            for (int i = builder.Length - 1; i >= 0; i--)
            {
                if (!char.IsWhiteSpace(builder[i]))
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public static bool EndsWithString(StringBuilder builder, string suffix)
    {
        if (builder == null || suffix == null)
        {
            return false;
        }
        // Walks both sequences backwards in step; the loop stops when either runs out.
        int builderIndex = builder.Length - 1;
        int suffixIndex = suffix.Length - 1;
        for (; builderIndex >= 0 && suffixIndex >= 0; builderIndex--, suffixIndex--)
        {
            if (builder[builderIndex] != suffix[suffixIndex])
            {
                return false;
            }
        }
        // Only true if every suffix character was matched; an empty suffix matches any non-null
        // builder, and a builder shorter than the suffix leaves suffixIndex at 0 or above and
        // fails.
        return suffixIndex == -1;
    }

    public static int FirstWhitespaceIndex(string text)
    {
        if (text != null)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsWhiteSpace(text[i]))
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public static int FirstLetterIndex(string text)
    {
        if (text != null)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsLetter(text[i]))
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public static int FirstNonAlnumIndex(string text)
    {
        if (text != null)
        {
            for (int i = 0; i < text.Length; i++)
            {
                // A character counts here when it is neither a letter nor a digit, so spaces and
                // punctuation both match.
                if (IsNonWordChar(text[i]))
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the StringBuilder itself, not a string, and null for null input.
    /// </summary>
    public static StringBuilder StripWhitespace(string text)
    {
        if (text == null)
        {
            return null;
        }
        StringBuilder builder = new StringBuilder();
        foreach (char c in text)
        {
            if (!char.IsWhiteSpace(c))
            {
                builder.Append(c);
            }
        }
        return builder;
    }

    public static int IndexOfCharOtherThan(string text, char c, int startIndex)
    {
        if (text != null)
        {
            // Assumes startIndex is not negative; the loop starts reading there directly.
            for (int i = startIndex; i < text.Length; i++)
            {
                if (text[i] != c)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public static bool ContainsWhitespace(string text)
    {
        foreach (char c in text)
        {
            if (char.IsWhiteSpace(c))
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsWhitespaceCode(int code)
    {
        // Takes an int code so callers can pass values read from a stream; only tab, LF, CR and
        // space match, unlike char.IsWhiteSpace.
        return code == '\t' || code == '\n' || code == '\r' || code == ' ';
    }

    public static int HexDigitValue(char c)
    {
        // Characters above '9' are treated as letters: 'a' and 'A' both give offset 0, hence 10. A
        // letter past 'f' such as 'G' gives 16 and trips the range check below; anything below '0'
        // gives a negative value.
        int value = c > '9' ? AsciiLetterOffset(c) + 10 : c - '0';
        if (value < 0 || value > 15)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(1247179702));
        }
        return value;
    }

    public static int AsciiLetterOffset(char c)
    {
        // Picks the base by comparing with 'Z', so characters between 'Z' and 'a' such as '[' fall
        // into the lowercase branch and produce a negative offset, which throws.
        int offset = c - (c <= 'Z' ? 'A' : 'a');
        if (offset < 0 || offset > 25)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(1247179683));
        }
        return offset;
    }

    public static bool IsAsciiLetter(int code)
    {
        return (code >= 'a' && code <= 'z') || (code >= 'A' && code <= 'Z');
    }

    public static bool IsAsciiAlphanumeric(int code)
    {
        return IsAsciiLetter(code) || IsAsciiDigit(code);
    }

    public static bool IsHexDigit(char c)
    {
        return (c >= '0' && c <= '9') || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f');
    }

    public static bool IsQuoteChar(char c)
    {
        // Matches the ASCII double quote plus the guillemets U+00AB/U+00BB and the curly double
        // quotes U+201C to U+201F; the single quote is not included.
        switch (c)
        {
            case '"':
            case '\u00AB':
            case '\u00BB':
            case '\u201C':
            case '\u201D':
            case '\u201E':
            case '\u201F':
                return true;
            default:
                return false;
        }
    }

    public static bool IsPunctuation(char c)
    {
        switch (c)
        {
            case '!':
            case ',':
            case '.':
            case ':':
            case ';':
            case '?':
            // Also accepts the inverted marks U+00A1 and U+00BF used to open Spanish sentences.
            case '\u00A1':
            case '\u00BF':
                return true;
            default:
                return false;
        }
    }

    public static bool IsDashChar(char c)
    {
        switch (c)
        {
            // Covers figure dash, en dash, em dash and horizontal bar; the ASCII hyphen is not
            // included.
            case '\u2012':
            case '\u2013':
            case '\u2014':
            case '\u2015':
                return true;
            default:
                return false;
        }
    }

    public static bool IsAllQuotes(string text)
    {
        // Returns true only when every character is an ASCII digit; an empty string returns true.
        foreach (char c in text)
        {
            if (!IsAsciiDigit(c))
            {
                return false;
            }
        }
        return true;
    }

    public static bool IsAllHexDigits(string text)
    {
        foreach (char c in text)
        {
            if (!IsHexDigit(c))
            {
                return false;
            }
        }
        return true;
    }

    public static string ToHexStringRange(byte[] bytes, int offset, int count, bool reverse)
    {
        StringBuilder builder = new StringBuilder(count * 2);
        // In reverse mode the offset first moves to the last byte of the range and then steps
        // backwards; e.g. bytes {1, 2, 3}, offset 0, count 3, reverse gives "030201".
        int step = reverse ? -1 : 1;
        if (reverse)
        {
            offset += count - 1;
        }
        for (int i = 0; i < count; i++)
        {
            builder.Append(ByteToHexChars(bytes[offset]));
            offset += step;
        }
        return builder.ToString();
    }

    public static char[] ByteToHexChars(byte value)
    {
        // High nibble first: 0xAB becomes {'A', 'B'}.
        return new char[] { HexDigits[(value >> 4) & 15], HexDigits[value & 15] };
    }

    public static string ToHexString(byte[] bytes)
    {
        return ToHexStringRange(bytes, 0, bytes.Length, false);
    }

    public static byte[] FromHexString(string text)
    {
        // Upper bound on the byte count, since every byte needs two hex digits.
        int capacity = text.Length / 2;
        byte[] result = new byte[capacity];
        // '\0' marks that no high digit is pending; a hex digit completes a byte only when one is
        // already held.
        char pending = '\0';
        int count = 0;
        foreach (char c in text)
        {
            // Non-hex characters such as spaces or dashes are skipped without resetting the
            // pending digit, so "0A-ff" yields {0x0A, 0xFF}.
            if (IsHexDigit(c))
            {
                if (pending == '\0')
                {
                    pending = c;
                }
                else
                {
                    int high = HexDigitValue(pending);
                    int low = HexDigitValue(c);
                    result[count++] = (byte)(high << 4 | low);
                    pending = '\0';
                }
            }
        }
        // Separators or a dangling odd digit leave fewer bytes than the bound, so the array is
        // copied down to the bytes actually written; e.g. "0A ff 1" has room for 3 but fills 2.
        if (count < capacity)
        {
            byte[] trimmed = new byte[count];
            Array.Copy(result, trimmed, count);
            return trimmed;
        }
        return result;
    }

    public static bool EqualsIgnoreCase(string first, string second)
    {
        return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
    }

    public static bool EqualsExact(string first, string second)
    {
        // Routes through the case-insensitive matcher with prefixOnly false, so lengths must be
        // equal and letter case is ignored.
        return MatchesIgnoreCase(first, second, false);
    }

    private static bool MatchesIgnoreCase(string text, string value, bool prefixOnly)
    {
        // Reference equality catches the same instance and the case where both are null.
        if ((object)text == (object)value)
        {
            return true;
        }
        if (text == null || value == null)
        {
            return false;
        }
        int textLength = text.Length;
        int valueLength = value.Length;
        // A prefix check only needs the text to be at least as long as the value; a full match
        // needs equal lengths. Either way only valueLength characters are compared.
        if ((prefixOnly && textLength < valueLength) || (!prefixOnly && textLength != valueLength))
        {
            return false;
        }
        return CompareIgnoreCase(text, value, valueLength) == 0;
    }

    private static int CompareIgnoreCase(string first, string second, int length)
    {
        for (int i = 0; i < length; i++)
        {
            int a = first[i];
            int b = second[i];
            if (a != b)
            {
                // OR-ing both codes stays at or below 127 only when both are ASCII, enabling the
                // cheap path.
                if ((a | b) <= 127)
                {
                    if (a >= 'a' && a <= 'z')
                    {
                        // XOR with 32 maps 'a'..'z' onto 'A'..'Z' (97 ^ 32 = 65), so the
                        // difference returned is between uppercase codes.
                        a ^= 32;
                    }
                    if (b >= 'a' && b <= 'z')
                    {
                        b ^= 32;
                    }
                    if (a != b)
                    {
                        return a - b;
                    }
                }
                else
                {
                    // Outside ASCII, characters equal after invariant uppercasing, or failing that
                    // after invariant lowercasing, are treated as the same.
                    a = char.ToUpperInvariant((char)a);
                    b = char.ToUpperInvariant((char)b);
                    if (a != b)
                    {
                        a = char.ToLowerInvariant((char)a);
                        b = char.ToLowerInvariant((char)b);
                        if (a != b)
                        {
                            return a - b;
                        }
                    }
                }
            }
        }
        return 0;
    }

    public static bool IsPrefixIgnoreCase(string text, string prefix)
    {
        return MatchesIgnoreCase(text, prefix, true);
    }

    public static bool IsAsciiDigit(int code)
    {
        return code >= '0' && code <= '9';
    }

    public static string TrimTrailingDigits(string text)
    {
        for (int i = text.Length - 1; i >= 0; i--)
        {
            // Cuts everything after the last digit, keeping that digit; with no digit anywhere the
            // text comes back unchanged.
            if (char.IsDigit(text[i]))
            {
                return text.Substring(0, i + 1);
            }
        }
        return text;
    }

    public static string SkipLeadingWhitespace(string text, int maxCount)
    {
        int index = 0;
        // Stops after maxCount characters even if more whitespace follows.
        while (index < maxCount && index < text.Length && char.IsWhiteSpace(text[index]))
        {
            index++;
        }
        return text.Substring(index);
    }

    public static void TrimStartBuilder(StringBuilder builder)
    {
        int index = 0;
        while (index < builder.Length && char.IsWhiteSpace(builder[index]))
        {
            index++;
        }
        builder.Remove(0, index);
    }

    public static void TrimEndBuilder(StringBuilder builder)
    {
        int index = builder.Length - 1;
        while (index >= 0 && char.IsWhiteSpace(builder[index]))
        {
            index--;
        }
        // If the whole builder is whitespace, index ends at -1 and everything is removed.
        builder.Remove(index + 1, builder.Length - (index + 1));
    }

    public static string Reverse(string text)
    {
        // Reverses UTF-16 code units, so surrogate pairs end up in the wrong order.
        char[] chars = text.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }

    public static string RemoveAll(string text, string value)
    {
        // Null or empty text is returned as given; an empty value is skipped because
        // string.Replace rejects it.
        if (!HasContent(text) || !HasContent(value))
        {
            return text;
        }
        return text.Replace(value, string.Empty);
    }

    public static string JoinWithFallback(string first, string second)
    {
        // Either side missing returns the other one as is, so two nulls give null; only when both
        // have content is the table format applied.
        if (!HasContent(first))
        {
            return second;
        }
        if (!HasContent(second))
        {
            return first;
        }
        return string.Format(StringTable.Get(1247200563), first, second);
    }

    public static string GetRuntimeName()
    {
        if (ProcessRunner.IsAlternateRuntime())
        {
            return StringTable.Get(1247032465);
        }
        return StringTable.Get(1247103840);
    }

    public static int CompareAsStrings(object first, object second)
    {
        // Reference comparison of the objects; same instance or both null gives 0, and null sorts
        // before anything else.
        if (first == second)
        {
            return 0;
        }
        if (first == null)
        {
            return -1;
        }
        if (second == null)
        {
            return 1;
        }
        // The casts throw InvalidCastException for non-string arguments.
        string firstText = (string)first;
        string secondText = (string)second;
        int firstLength = firstText.Length;
        int secondLength = secondText.Length;
        // Compares the shared prefix ignoring case, then lets the shorter string sort first; e.g.
        // "abc" vs "ABCD" gives 3 - 4 = -1.
        int result = CompareIgnoreCase(firstText, secondText, Math.Min(firstLength, secondLength));
        if (result == 0)
        {
            return firstLength - secondLength;
        }
        return result;
    }

    public static int CompareOrdinalText(string first, string second)
    {
        return TextPredicates.CompareOrdinal(first, second);
    }

    public static string DumpFields(object value, string title)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat(StringTable.Get(1247179672), title);
        // Type.GetFields() with no binding flags reads only public fields, so private state is
        // left out of the dump.
        foreach (FieldInfo field in value.GetType().GetFields())
        {
            builder.AppendFormat(StringTable.Get(1247179663), field.Name, field.GetValue(value));
        }
        builder.AppendFormat(StringTable.Get(1247179639), title);
        return builder.ToString();
    }

    public static string ConvertCase(string text, CaseMode mode)
    {
        switch (mode)
        {
            case CaseMode.Upper:
                // ToUpper and ToLower use the current culture, unlike the invariant and ASCII
                // rules used elsewhere here.
                return text.ToUpper();
            case CaseMode.Lower:
                return text.ToLower();
            case CaseMode.TitleCase:
                return CapitalizeWords(text);
            case CaseMode.FirstCapital:
                return CapitalizeFirst(text);
            case CaseMode.FullWidth:
                return ToFullWidth(text);
            case CaseMode.None:
                return text;
            default:
                throw new InvalidOperationException(StringTable.Get(1247179617));
        }
    }

    public static string CapitalizeFirst(string text)
    {
        if (text == null)
        {
            throw new ArgumentNullException(StringTable.Get(1247179590));
        }
        StringBuilder builder = new StringBuilder(text);
        for (int i = 0; i < builder.Length; i++)
        {
            char c = builder[i];
            // Upper-cases only the first letter or digit; everything else, including the rest of
            // that word, is kept as is.
            if (!IsNonWordChar(c))
            {
                builder[i] = char.ToUpper(c);
                break;
            }
        }
        return builder.ToString();
    }

    private static string CapitalizeWords(string text)
    {
        if (text == null)
        {
            throw new ArgumentNullException(StringTable.Get(1247179571));
        }
        bool inWord = false;
        StringBuilder builder = new StringBuilder(text);
        for (int i = 0; i < builder.Length; i++)
        {
            char c = builder[i];
            // Any non letter-or-digit ends a word; the next letter or digit is upper-cased and the
            // rest of the word lower-cased, e.g. "hELLO wORLD-x" becomes "Hello World-X".
            if (IsNonWordChar(c))
            {
                inWord = false;
            }
            else if (!inWord)
            {
                builder[i] = char.ToUpper(c);
                inWord = true;
            }
            else
            {
                builder[i] = char.ToLower(c);
            }
        }
        return builder.ToString();
    }

    public static byte[] DecodeBase64(string text)
    {
        return DecodeBase64Core(text, false);
    }

    public static byte[] DecodeBase64Lenient(string text)
    {
        return DecodeBase64Core(text, true);
    }

    private static byte[] DecodeBase64Core(string text, bool lenient)
    {
        // Null or empty input gives an empty array rather than throwing.
        if (string.IsNullOrEmpty(text))
        {
            return new byte[0];
        }
        string normalized = lenient ? NormalizeBase64(text) : text;
        try
        {
            return Convert.FromBase64String(normalized);
        }
        catch (FormatException)
        {
            // Malformed input also yields an empty array, so callers cannot tell bad input from
            // empty input.
            return new byte[0];
        }
    }

    private static string NormalizeBase64(string text)
    {
        // Strips characters matched by the table pattern before the padding is rebuilt.
        Regex regex = new Regex(StringTable.Get(1247179560));
        string result = regex.Replace(text, string.Empty);
        // Existing '=' padding is dropped so it can be recomputed from the remaining length.
        result = result.TrimEnd(new char[] { '=' });
        // Pads up to the next multiple of 4: length 6 gives (4 - 2) % 4 = 2, length 8 gives 0. A
        // length of 4n + 1 gets 3 pad characters and still fails to decode, which then gives an
        // empty array.
        int padding = (4 - result.Length % 4) % 4;
        result = TextPredicates.PadRight(result, result.Length + padding, '=');
        return result;
    }

    private static string ToFullWidth(string text)
    {
        if (!HasContent(text))
        {
            return string.Empty;
        }
        StringBuilder builder = new StringBuilder();
        foreach (char c in text)
        {
            // Printable ASCII 33..126 moves into the Unicode fullwidth block U+FF01..U+FF5E; since
            // c - 32 is 1..94, the OR acts as an add, e.g. 'A' (65) becomes U+FF21.
            if (c > ' ' && c < 127)
            {
                builder.Append((char)(0xFF00 | (c - 32)));
            }
            else if (c == ' ')
            {
                // A plain space becomes U+3000, the ideographic space; all other characters pass
                // through.
                builder.Append('\u3000');
            }
            else
            {
                builder.Append(c);
            }
        }
        return builder.ToString();
    }

    public static Stream PassThroughStream(Stream stream)
    {
        return stream;
    }

    public static bool IsNonWordChar(char c)
    {
        return !char.IsLetterOrDigit(c);
    }

    private static bool IsUpperAscii(char c)
    {
        return c >= 'A' && c <= 'Z';
    }

    public static bool IsEmptyText(string text)
    {
        return string.IsNullOrEmpty(text);
    }
}
