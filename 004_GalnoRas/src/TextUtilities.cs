/*
 * Static helpers for ASCII-oriented text work: case folding, whitespace and blank scans over
 * strings and StringBuilders, truncation, hex and Base64 conversion, case-style transforms and
 * ordinal case-insensitive comparison. The class holds no mutable state; its only static field is
 * a read-only table of hex digits used when formatting bytes. Higher-level helpers are built from
 * small predicates in the same class. ToLowerAsciiString relies on IsUpperAscii, HexToBytes on
 * IsHexDigit and HexValue, and ChangeCase on ToTitleCase, CapitalizeFirstLetter and ToFullWidth.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

static internal class TextUtilities
    {
    /// <summary>
    /// Indexed by a nibble value from 0 to 15 and holding lowercase letters, so every hex string
    /// produced here is lowercase.
    /// </summary>
    private static readonly char[] HexChars = "0123456789abcdef".ToCharArray();

    public static char ToLowerAscii(char a)
        {
        // Only 'A' to 'Z' are shifted, and any other character is returned unchanged; for example
        // 'C' (67) becomes 67 - 65 + 97 = 99, which is 'c'.
        if (IsUpperAscii(a))
            return (char)(a - 'A' + 'a');
        else
            return a;
        }

    public static bool IsAllLowerAscii(string a)
        {
        // An empty string yields true, and a null string throws when foreach enumerates it.
        foreach (char c in a)
            {
            if (IsUpperAscii(c))
                return false;
            }
        return true;
        }

    public static string ToLowerAsciiString(string a)
        {
        // The first pass finds the first uppercase ASCII character; if there is none, the original
        // instance is returned without allocating.
        int i = 0;
        for (; i < a.Length; i++)
            {
            if (IsUpperAscii(a[i]))
                break;
            }

        if (i == a.Length)
            return a;

        char[] res = new char[a.Length];
        // Everything before index i is known to contain no uppercase, so it is copied as is and
        // conversion resumes at i; for "abC", i is 2, "ab" is copied and 'C' becomes 'c'.
        a.CopyTo(0, res, 0, i);
        for (; i < a.Length; i++)
            {
            res[i] = ToLowerAscii(a[i]);
            }
        return new string(res);
        }

    public static bool IsWordChar(char a)
        {
        return TextUtilities2.IsPrivateUse(a);
        }

    public static bool HasText(string a)
        {
        if (string.IsNullOrEmpty(a))
            return false;
        return true;
        }

    public static string Truncate(string a, int b)
        {
        // A non-positive length or a null or empty input yields an empty string, never null.
        // Truncate("abcdefgh", 6) gives "abc..." (six characters in all); with a length of 3 there
        // is no room for the ellipsis, so the result is "abc".
        if (b > 0 && HasText(a))
            {
            if (b < a.Length)
                {
                if (b > 3)
                    return a.Substring(0, b - 3) + "...";
                else
                    return a.Substring(0, b);
                }
            else
                return a;
            }
        else
            return string.Empty;
        }

    public static string TakeLeft(string a, int b)
        {
        // Null is passed through unchanged, unlike Truncate. A negative count reaches Substring,
        // which throws ArgumentOutOfRangeException.
        if (a == null)
            return null;
        else if (a.Length <= b)
            return a;
        else
            return a.Substring(0, b);
        }

    public static string NullToEmpty(string a)
        {
        if (a == null)
            return "";
        else
            return a;
        }

    public static int IndexOfIgnoreCase(string a, string b)
        {
        // The comparison is ordinal, so case is folded without any culture-specific rules.
        return a.IndexOf(b, StringComparison.OrdinalIgnoreCase);
        }

    public static bool ContainsText(string a, string b, bool c)
        {
        // When c is false, string.IndexOf(string) is used, which compares case-sensitively under
        // the current culture rather than ordinally.
        if (!c)
            return a.IndexOf(b) >= 0;
        else
            return IndexOfIgnoreCase(a, b) >= 0;
        }

    // String utilities

    [FeatureFlag(false)]
    public static bool IsAllSpaces(string a)
        {
        // Only U+0020 counts as a space here, so a tab makes the result false; an empty string
        // yields true.
        foreach (char c in a)
            {
            if (c != ' ')
                return false;
            }
        return true;
        }

    [FeatureFlag(false)]
    public static bool IsBlank(string a)
        {
        // Null, empty and all-whitespace strings all yield true, because the scan returns -1 for
        // each of them.
        return IndexOfFirstNonWhitespace(a) == -1;
        }

    [FeatureFlag(false)]
    public static int IndexOfFirstNonWhitespace(string a)
        {
        if (a != null)
            {
            for (int i = 0; i < a.Length; i++)
                {
                // Char.IsWhiteSpace uses the Unicode definition of whitespace, which is wider than
                // the four characters accepted by IsWhiteSpace(int) further down.
                if (!Char.IsWhiteSpace(a[i]))
                    return i;
                }
            }
        return -1;
        }

    public static bool IsBlank(StringBuilder a)
        {
        return IndexOfFirstNonWhitespace(a) == -1;
        }

    public static int IndexOfFirstNonWhitespace(StringBuilder a)
        {
        if (a != null)
            {
            for (int i = 0; i < a.Length; i++)
                {
                if (!Char.IsWhiteSpace(a[i]))
                    return i;
                }
            }
        return -1;
        }

    public static int IndexOfLastNonWhitespace(StringBuilder a)
        {
        if (a != null)
            {
            // The builder is scanned from its end; the result is -1 for null, empty or
            // all-whitespace content.
            for (int i = a.Length - 1; i >= 0; i--)
                {
                if (!Char.IsWhiteSpace(a[i]))
                    return i;
                }
            }
        return -1;
        }

    public static bool EndsWith(StringBuilder a, string b)
        {
        if (a == null || b == null)
            return false;
        // Both strings are walked backward in step. If every character of b matches, j reaches -1:
        // "file.txt" against ".txt" gives four matches and true. When b is longer than a, the loop
        // ends with j still >= 0 and the result is false. An empty b yields true.
        int i = a.Length - 1;
        int j = b.Length - 1;
        for (; i >= 0 && j >= 0; i--, j--)
            {
            if (a[i] != b[j])
                return false;
            }
        return j == -1;
        }

    [FeatureFlag(false)]
    public static int IndexOfWhitespace(string a)
        {
        if (a != null)
            {
            for (int i = 0; i < a.Length; i++)
                {
                if (Char.IsWhiteSpace(a[i]))
                    return i;
                }
            }
        return -1;
        }

    public static int IndexOfNotChar(string a, char b, int c)
        {
        if (a != null)
            {
            // The scan starts at c, and a start at or past the end returns -1; c must not be
            // negative.
            for (int i = c; i < a.Length; i++)
                {
                if (a[i] != b)
                    return i;
                }
            }
        return -1;
        }

    [FeatureFlag(false)]
    public static bool ContainsWhitespace(string a)
        {
        foreach (char c in a)
            {
            if (Char.IsWhiteSpace(c))
                return true;
            }
        return false;
        }

    public static bool IsWhiteSpace(int a)
        {
        // Only tab, LF, CR (13) and space are accepted, so form feed and Unicode spaces return
        // false, as do -1 and any other value.
        if (a == '\t' || a == '\n' || a == 13 || a == ' ')
            return true;
        return false;
        }

    /// <summary>
    /// Converts a hex character to a byte.
    /// </summary>
    public static int HexValue(char a)
        {
        // Characters above '9' go through LetterIndex, so 'a' or 'A' gives 0 + 10 = 10 and 'f'
        // gives 15. 'g' gives 16 and fails the range check. Characters below '0' come out negative
        // and also throw.
        int digit = a > '9' ? LetterIndex(a) + 10 : a - '0';
        if (digit < 0 || digit > 15)
            throw new ArgumentOutOfRangeException("digit");
        return digit;
        }

    public static int LetterIndex(char a)
        {
        // Characters up to 'Z' are measured from 'A' and all others from 'a', so 'c' gives 2.
        // Characters such as '_' or ':' come out negative and throw.
        int letter = a - (a <= 'Z' ? 'A' : 'a');
        if (letter < 0 || letter > 25)
            throw new ArgumentOutOfRangeException("letter");
        return letter;
        }

    public static bool IsAsciiLetter(int a)
        {
        if (a >= 'a' && a <= 'z') //lc
            return true;
        if (a >= 'A' && a <= 'Z') //uc
            return true;
        return false;
        }

    public static bool IsAsciiLetterOrDigit(int a)
        {
        if (IsAsciiLetter(a))
            return true;
        return IsAsciiDigit(a);
        }

    public static bool IsHexDigit(char a)
        {
        if (a >= '0' && a <= '9')
            return true;
        if (a >= 'A' && a <= 'F')
            return true;
        if (a >= 'a' && a <= 'f')
            return true;
        return false;
        }

    public static bool IsQuoteChar(char a)
        {
        // Accepted are the ASCII double quote, the guillemets and the Unicode double quotation
        // marks. The apostrophe and the single quotation marks are not accepted.
        switch (a)
            {
            case '"':
            case '\u00AB': // «
            case '\u00BB': // »
            case '\u201C': // “
            case '\u201D': // ”
            case '\u201E': // „
            case '\u201F': // ‟
                return true;
            default:
                return false;
            }
        }

    public static bool IsPunctuationChar(char a)
        {
        switch (a)
            {
            // Includes the Spanish inverted exclamation and question marks alongside the usual
            // ASCII sentence punctuation.
            case '.':
            case ',':
            case ':':
            case ';':
            case '!':
            case '?':
            case '\u00A1': // ¡
            case '\u00BF': // ¿
                return true;
            default:
                return false;
            }
        }

    public static bool IsDashChar(char a)
        {
        switch (a)
            {
            // Covers the figure dash, en dash, em dash and horizontal bar; the ASCII hyphen '-' is
            // not treated as a dash.
            case '\u2012':
            case '\u2013':
            case '\u2014':
            case '\u2015':
                return true;
            default:
                return false;
            }
        }

    [FeatureFlag(false)]
    public static bool AreAllQuoteChars(string a)
        {
        foreach (char c in a)
            {
            if (!IsQuoteChar(c))
                return false;
            }
        return true;
        }

    [FeatureFlag(false)]
    public static bool AreAllHexDigits(string a)
        {
        foreach (char c in a)
            {
            if (!IsHexDigit(c))
                return false;
            }
        return true;
        }

    [FeatureFlag(false)]
    public static string ToHexStringRange(byte[] a, int b, int c, bool d)
        {
        // Each byte becomes two characters, so c * 2 is the exact final length.
        StringBuilder sb = new StringBuilder(c * 2);

        // When d is true, the start moves to the last byte of the range and the walk runs
        // backward. With b = 0, c = 3 over {01, 02, 03}, it starts at index 2 and produces
        // "030201".
        int delta = d ? -1 : 1;
        if (d)
            b += c - 1;

        for (int i = 0; i < c; i++)
            {
            sb.Append(ByteToHexChars(a[b]));
            b += delta;
            }

        return sb.ToString();
        }

    /// <summary>
    /// Converts a byte to a hex string.
    /// </summary>
    [FeatureFlag(false)]
    public static char[] ByteToHexChars(byte a)
        {
        char[] res = new char[2];
        // The high nibble comes first, so 0xAB becomes 'a' then 'b'.
        res[0] = HexChars[(a >> 4) & 0x0f];
        res[1] = HexChars[a & 0x0f];
        return res;
        }

    public static string ToHexString(byte[] a)
        {
        return ToHexStringRange(a, 0, a.Length, false);
        }

    public static byte[] HexToBytes(string a)
        {
        int collectedChars;
        int collectedDigits;
        byte[] b;
        char c;

        // The buffer is sized for Length / 2 bytes, which is the most that pairs of digits can
        // fill. Any non-hex character, such as a space or colon, is skipped. c holds a pending
        // high digit, with '\0' meaning no digit is pending, and a final unpaired digit is
        // dropped.
        collectedDigits = a.Length / 2;
        b = new byte[collectedDigits];
        c = '\0';
        collectedChars = 0;
        foreach (char ch in a)
            {
            if (IsHexDigit(ch))
                {
                if (c == '\0')
                    {
                    c = ch;
                    }
                else
                    {
                    int value1 = HexValue(c);
                    int value2 = HexValue(ch);
                    b[collectedChars++] = (byte)((value1 << 4) | value2);
                    c = '\0';
                    }
                }
            }

        // When skipped separators left unused slots, the result is trimmed. For "0a, 1b" (length
        // 6), three slots are allocated, two are filled, and a 2-byte array is returned.
        if (collectedChars < collectedDigits)
            {
            byte[] t = new byte[collectedChars];
            Array.Copy(b, t, collectedChars);
            return t;
            }
        else
            return b;
        }

    public static bool EqualsIgnoreCase(string a, string b)
        {
        // string.Compare with ignoreCase set uses current-culture rules, and two nulls compare
        // equal.
        return string.Compare(a, b, true) == 0;
        }

    [FeatureFlag(false)]
    public static bool EqualsCaseSensitive(string a, string b)
        {
        return string.Equals(a, b, StringComparison.Ordinal);
        }

    [LabelAttribute12("Manual porting for better performance")]
    private static bool EqualsOrdinalIgnoreCase(string a, string b, bool c)
        {
        // The reference check returns true when both strings are the same instance or both are
        // null.
        if (a == b)
            return true;
        if (a == null || b == null)
            return false;

        int aLen = a.Length;
        int bLen = b.Length;

        // With c set, a only has to be at least as long as b, and just the first bLen characters
        // are compared, so "HelloWorld" against "hello" yields true. Without c, the lengths must
        // be equal.
        if ((c && aLen < bLen) || (!c && (aLen != bLen)))
            return false;

        return CompareOrdinalIgnoreCase(a, b, bLen) == 0;
        }

    [LabelAttribute12("Manual porting for better performance")]
    private static int CompareOrdinalIgnoreCase(string a, string b, int c)
        {
        int j;
        for (j = 0; j < c; j++)
            {
            int c1 = a[j];
            int c2 = b[j];
            if (c1 != c2)
                {
                // (c1 | c2) <= 127 holds only when both characters are ASCII, which allows the
                // cheap fold below.
                if (((c1 | c2) <= 127))
                    {
                    // XOR with 32 turns 'a'..'z' into 'A'..'Z', so 'a' (97) becomes 65. The result
                    // is then the difference of the uppercase codes: 'a' against 'B' gives 65 - 66
                    // = -1.
                    if (97 <= c1 && c1 <= 122)   // lowercase
                        c1 = c1 ^ 32;
                    if (97 <= c2 && c2 <= 122)   // lowercase
                        c2 = c2 ^ 32;
                    if (c1 != c2)
                        {
                        return c1 - c2;
                        }
                    }
                else
                    {
                    // Non-ASCII characters are compared after invariant uppercasing and then again
                    // after lowercasing, so a pair that matches under either mapping counts as
                    // equal.
                    c1 = char.ToUpperInvariant((char)c1);
                    c2 = char.ToUpperInvariant((char)c2);
                    if (c1 != c2)
                        {
                        c1 = char.ToLowerInvariant((char)c1);
                        c2 = char.ToLowerInvariant((char)c2);
                        if (c1 != c2)
                            {
                            return c1 - c2;
                            }
                        }
                    }
                }
            }
        // A result of 0 covers only the first c characters; callers decide how differing lengths
        // are treated.
        return 0;
        }

    [FeatureFlag(false)]
    public static bool EqualsIgnoreCaseFast(string a, string b)
        {
        // Passing true means a longer a that starts with b, ignoring case, also returns true.
        return EqualsOrdinalIgnoreCase(a, b, true);
        }

    public static bool IsAsciiDigit(int a)
        {
        if (a >= '0' && a <= '9') //digit
            return true;
        return false;
        }

    public static string TrimTrailingDigits(string a)
        {
        // The scan runs backward to the last digit and keeps everything up to and including it,
        // dropping any trailing non-digits: "ab12xy" gives "ab12". A string without digits is
        // returned unchanged, and char.IsDigit also accepts non-ASCII decimal digits.
        for (int i = a.Length - 1; i >= 0; i--)
            {
            if (char.IsDigit(a[i]))
                return a.Substring(0, (i + 1));
            }
        return a;
        }

    public static string TrimLeadingWhitespace(string a, int b)
        {
        int i = 0;
        // At most b leading whitespace characters are removed, so "   x" with b = 2 gives " x".
        for (; i < b && i < a.Length && char.IsWhiteSpace(a[i]); i++)
            { }
        return a.Substring(i);
        }

    public static void TrimLeadingWhitespace(StringBuilder a)
        {
        int i = 0;
        for (; i < a.Length && char.IsWhiteSpace(a[i]); i++)
            { }
        // The caller's builder is modified in place; nothing new is returned.
        a.Remove(0, i);
        }

    public static string Reverse(string a)
        {
        char[] ca = a.ToCharArray();
        Array.Reverse(ca);
        string res = new string(ca);
        return res;
        }

    public static string RemoveAll(string a, string b)
        {
        // A null or empty a, or a null or empty b, returns a unchanged, which may be null.
        if (HasText(a) && HasText(b))
            return a.Replace(b, String.Empty);
        else
            return a;
        }

    public static string JoinWithComma(string a, string b)
        {
        // "a" and "b" give "a,b", and an empty first part returns b as is. When both are empty or
        // null, the result is b, which can be null.
        if (HasText(a))
            {
            if (HasText(b))
                return String.Format("{0},{1}", a, b);
            else
                return a;
            }
        else
            return b;
        }

    public static string NewLine()
        {
        if (PlatformUtils.IsUnixLike())
            return "\n";
        return "\r\n";
        }

    [FeatureFlag(false)]
    public static int CompareAsStrings(object a, object b)
        {
        // Nulls sort first. The shared prefix is then compared case-insensitively, and a tie goes
        // to the shorter string: "abc" against "ABCD" gives 3 - 4 = -1. A non-string argument
        // throws InvalidCastException at the cast.
        if (a == b)
            return 0;
        else if (a == null)
            return -1;
        else if (b == null)
            return 1;

        string p = (string)a;
        string d = (string)b;
        int h = p.Length;
        int i = d.Length;
        int cmp = CompareOrdinalIgnoreCase(p, d, Math.Min(h, i));
        if (cmp != 0)
            return cmp;

        return h - i;
        }

    [FeatureFlag(false)]
    public static int CompareText(string a, string b)
        {
        return TextUtilities2.CompareCulture(a, b);
        }

    [MarkerAttribute3]
    [LabelAttribute12("Manual porting by design")]
    public static string DumpFields(object a, string b)
        {
        // GetFields() without binding flags returns only public instance and static fields. Each
        // one is written as its name, its value, and the same value through the X format
        // specifier, between Start and End lines tagged with b.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.AppendFormat("{0} Start\n", b);
        System.Reflection.FieldInfo[] fields = a.GetType().GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
            {
            sb.AppendFormat(
                "{0}:{1}, 0x{1:X}\n", field.Name, field.GetValue(a));
            }
        sb.AppendFormat("{0} End", b);
        return sb.ToString();
        }

    public static string ChangeCase(string str, CaseStyle rf)
        {
        // Upper and Lower use current-culture casing, and any enum value not listed here throws.
        switch (rf)
            {
            case CaseStyle.Upper:
                return str.ToUpper();
            case CaseStyle.Lower:
                return str.ToLower();
            case CaseStyle.TitleCase:
                return ToTitleCase(str);
            case CaseStyle.FirstCapital:
                return CapitalizeFirstLetter(str);
            case CaseStyle.FullWidth:
                return ToFullWidth(str);
            case CaseStyle.None:
                return str;
            default:
                throw new InvalidOperationException("Unknown char case specified.");
            }
        }

    [FeatureFlag(false)]
    public static string CapitalizeFirstLetter(string a)
        {
        if (a == null)
            throw new ArgumentNullException("s");

        StringBuilder sb = new StringBuilder(a);
        // Only the first letter or digit is uppercased, skipping anything before it, so "  hello"
        // becomes "  Hello"; the rest of the string is left untouched.
        for (int i = 0; i < sb.Length; i++)
            {
            char c = sb[i];
            if (IsNonAlphanumeric(c) == false)
                {
                sb[i] = char.ToUpper(c);
                break;
                }
            }
        return sb.ToString();
        }

    private static string ToTitleCase(String a)
        {
        if (a == null)
            throw new ArgumentNullException("s");

        // lastDelimRead is true while inside a run of letters or digits. The first character of
        // each run is uppercased and the rest lowercased, so "hELLO wORLD" becomes "Hello World"
        // and "o'neil" becomes "O'Neil".
        bool lastDelimRead = false;
        StringBuilder sb = new StringBuilder(a);
        for (int i = 0; i < sb.Length; i++)
            {
            char c = sb[i];
            if (IsNonAlphanumeric(c))
                {
                lastDelimRead = false;
                }
            else if (lastDelimRead == false)
                {
                sb[i] = char.ToUpper(c);
                lastDelimRead = true;
                }
            else
                {
                sb[i] = char.ToLower(c);
                }
            }
        return sb.ToString();
        }

    public static byte[] DecodeBase64(string a)
        {
        return DecodeBase64Internal(a, false);
        }

    public static byte[] DecodeBase64Padded(string a)
        {
        return DecodeBase64Internal(a, true);
        }

    private static byte[] DecodeBase64Internal(string a, bool b)
        {
        // A null or empty input returns an empty array, the same result as malformed input caught
        // below.
        if (String.IsNullOrEmpty(a))
            return new byte[] { };

        string base64String = b ? NormalizeBase64(a) : a;
        try
            {
            byte[] bytes = Convert.FromBase64String(base64String);
            return bytes;
            }
        catch (FormatException)
            {
            // Malformed Base64 is reported as an empty array rather than an exception.
            return new byte[] { };
            }
        }

    private static string NormalizeBase64(string a)
        {
        // Every character outside the standard Base64 alphabet is stripped, including newlines and
        // '-' or '_', and then up to two '=' are appended. "QUJD\nRA" becomes "QUJDRA" (length 6)
        // and then "QUJDRA==". A length with remainder 1 stays invalid and decodes to an empty
        // array through the catch.
        System.Text.RegularExpressions.Regex pattern = new System.Text.RegularExpressions.Regex("[^A-Za-z0-9+/=]");
        StringBuilder sb = new StringBuilder(pattern.Replace(a, ""));

        if (sb.Length % 4 != 0)
            sb.Append('=');
        if (sb.Length % 4 != 0)
            sb.Append('=');

        return sb.ToString();
        }

    private static string ToFullWidth(String a)
        {
        if (!HasText(a))
            return string.Empty;

        StringBuilder normalized = new StringBuilder();
        foreach (char c in a)
            {
            // Printable ASCII 33..126 maps to U+FF01..U+FF5E through (c - 32) | 0xFF00, so 'A'
            // (65) gives 33 and then U+FF21. Space becomes U+3000, and all other characters are
            // kept.
            if (c > 32 && c < 127)
                // Half-width (single-byte) and full-width
                // (double-byte) ASCII chars
                normalized.Append((char)(0xff00 | (c - 32)));
            else if (c == 32)
                // Space has a special representation
                normalized.Append((char)0x3000);
            else
                // All other chars as they are
                normalized.Append(c);
            }
        return normalized.ToString(); ;
        }

    [FeatureFlag(false)]
    public static Stream ReturnStream(Stream a)
        {
        return a;
        }

    public static bool IsNonAlphanumeric(char a)
        {
        // char.IsLetterOrDigit accepts Unicode letters and digits, so underscores, spaces and
        // punctuation count as non-alphanumeric.
        return !char.IsLetterOrDigit(a);
        }

    /// <summary>
    /// Returns whether the character is uppercase.
    /// </summary>
    private static bool IsUpperAscii(char a)
        {
        // Only the ASCII range 'A' to 'Z' counts; accented uppercase letters return false.
        if (a < 'A')
            return false;

        return a <= 'Z';
        }
    }
