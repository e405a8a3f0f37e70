/*
 * Classifies path strings, joins them and percent-escapes them. Escaping and unescaping share one
 * pooled set of unsafe characters. EscapeUnsafe escapes only when NeedsEscaping finds a reason,
 * and UnescapeAll decodes only %XX sequences whose decoded character is in that set, so other
 * percent sequences pass through unchanged. Drive-rooted paths and file URIs are not escaped by
 * EscapeUnsafe.
 */
using System.Text;

internal sealed class UriPathHelper
{
    /// <summary>
    /// Uppercase hex digits indexed by nibble value.
    /// </summary>
    private static readonly char[] HexDigits = new char[]
    {
        '0',
        '1',
        '2',
        '3',
        '4',
        '5',
        '6',
        '7',
        '8',
        '9',
        'A',
        'B',
        'C',
        'D',
        'E',
        'F'
    };

    public static bool ContainsDriveSeparator(string text)
    {
        // Position 0 does not count, so a match must follow at least one character.
        return text.IndexOf(StringPool.Lookup(-187839177)) > 0;
    }

    public static bool IsAbsolutePath(string text)
    {
        if (HasDriveRoot(text))
        {
            return true;
        }
        return IsFileUri(text);
    }

    public static bool HasDriveRoot(string text)
    {
        // Needs at least three characters: a letter, a colon, then a slash or backslash. "C:\x"
        // and "c:/" pass, while "C:" and "C:x" fail.
        if (text.Length <= 2 || !IsAsciiLetter(text[0]) || text[1] != ':')
        {
            return false;
        }
        if (text[2] != '\\')
        {
            return text[2] == '/';
        }
        return true;
    }

    public static bool IsFileUri(string text)
    {
        return text.StartsWith(StringPool.Lookup(-187868055));
    }

    private static bool IsAsciiLetter(char ch)
    {
        if (ch >= 'a' && ch <= 'z')
        {
            return true;
        }
        return ch >= 'A' && ch <= 'Z';
    }

    public static string JoinPath(string firstPath, string secondPath)
    {
        // A null or empty first path yields the second path unchanged.
        if (!IoUtil.IsNotNullOrEmpty(firstPath))
        {
            return secondPath;
        }
        string separator;
        // The separator is picked by what the first path already contains, and none is added when
        // the path already ends with it.
        if (firstPath.IndexOf(StringPool.Lookup(-187744852)) != -1)
        {
            separator = StringPool.Lookup(-187744852);
        }
        else
        {
            separator = StringPool.Lookup(-187800408);
        }
        if (firstPath.EndsWith(separator))
        {
            return firstPath + secondPath;
        }
        return firstPath + separator + secondPath;
    }

    public static bool IsRooted(string text)
    {
        return text.StartsWith(StringPool.Lookup(-187750772));
    }

    public static string EscapeUnsafe(string text)
    {
        if (NeedsEscaping(text))
        {
            return EscapeAll(text);
        }
        return text;
    }

    public static string EscapeAll(string text)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (IsUnsafeChar(c))
            {
                stringBuilder.Append(EscapeChar(c));
            }
            else
            {
                stringBuilder.Append(c);
            }
        }
        return stringBuilder.ToString();
    }

    public static string UnescapeAll(string text)
    {
        if (!IoUtil.IsNotNullOrEmpty(text))
        {
            return text;
        }
        StringBuilder stringBuilder = new StringBuilder();
        int num = 0;
        while (num < text.Length)
        {
            char c = text[num];
            if (c == '%')
            {
                // A percent needs two following characters to be decoded; otherwise it is copied
                // literally.
                if (num + 2 < text.Length)
                {
                    string text2 = text.Substring(num, 3);
                    if (IsEscapedSequence(text2))
                    {
                        stringBuilder.Append(DecodeEscape(text2));
                        num += 3;
                        continue;
                    }
                }
            }
            stringBuilder.Append(c);
            num++;
        }
        return stringBuilder.ToString();
    }

    private static bool IsUnsafeChar(char ch)
    {
        return StringPool.Lookup(-187839170).IndexOf(ch) >= 0;
    }

    private static bool NeedsEscaping(string text)
    {
        if (!IoUtil.IsNotNullOrEmpty(text))
        {
            return false;
        }
        // Drive-rooted paths and file URIs are left as they are.
        if (HasDriveRoot(text) || IsFileUri(text))
        {
            return false;
        }
        if (text.IndexOfAny(StringPool.Lookup(-187839221).ToCharArray()) >= 0)
        {
            return true;
        }
        for (int i = 0; i < text.Length; i++)
        {
            // A percent that does not start a recognised escape also forces escaping; one in the
            // last two positions does not.
            if (text[i] == '%' && i + 2 < text.Length && !IsEscapedSequence(text.Substring(i, 3)))
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsEscapedSequence(string text)
    {
        if (text.Length != 3 || text[0] != '%' || !IoUtil.IsHexDigit(text[1]) || !IoUtil.IsHexDigit(text[2]))
        {
            return false;
        }
        // Valid hex is not enough: the decoded character must also be in the unsafe set.
        return StringPool.Lookup(-187839170).IndexOf(DecodeEscape(text)) >= 0;
    }

    private static char DecodeEscape(string text)
    {
        // Example: "%2F" gives 2 * 16 + 15 = 47.
        return (char)(ushort)(IoUtil.HexDigitValue(text[1]) * 16 + IoUtil.HexDigitValue(text[2]));
    }

    private static string EscapeChar(char ch)
    {
        // Writes a percent sign, then the high and low nibble of the low byte of ch, so a space
        // (0x20) becomes %20.
        StringBuilder stringBuilder = new StringBuilder(3) { Length = 3 };
        stringBuilder[0] = '%';
        stringBuilder[1] = HexDigits[(ch & 240) >> 4];
        stringBuilder[2] = HexDigits[ch & 15];
        return stringBuilder.ToString();
    }
}
