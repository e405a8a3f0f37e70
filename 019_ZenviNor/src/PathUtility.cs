/*
 * Handles path and URI-like strings: it tests whether a path is rooted, joins a base with a
 * relative part, splits off a '#' fragment, finds the directory part and converts percent escapes.
 * CombinePath and CombineUnescapedPath return a rooted second argument as it is and otherwise use
 * JoinPaths. NormalizeEscape asks NeedsEscaping before it percent-encodes, while UnescapeHex turns
 * escapes back into UTF-8 text.
 */
using System;
using System.IO;
using System.Text;

internal static class PathUtility
{
    public static string CombinePath(string a, string b)
    {
        // A rooted b wins over the base, so a drive path such as C:/x, a UNC prefix or any scheme
        // is returned unchanged.
        if (!PathUtility.IsRooted(b))
        {
            return PathUtility.JoinPaths(a, b);
        }
        return b;
    }

    public static string CombineUnescapedPath(string a, string b)
    {
        // Decoding comes first, so an escaped b is judged for rootedness by its decoded form.
        b = PathUtility.UnescapeHex(b);
        if (!PathUtility.IsRooted(b))
        {
            return PathUtility.JoinPaths(a, b);
        }
        return b;
    }

    public static string StripFragment(string a)
    {
        // Splits at the first '#', so "a#b#c" gives "a" here and "b#c" from GetFragment.
        int num = a.IndexOf('#');
        if (num < 0)
        {
            return a;
        }
        return a.Substring(0, num);
    }

    public static string GetFragment(string a)
    {
        int num = a.IndexOf('#');
        if (num < 0)
        {
            return string.Empty;
        }
        return a.Substring(num + 1);
    }

    public static string AppendFragment(string a, string b)
    {
        // A null base becomes empty, and the separator and b are appended only when b is
        // non-empty.
        if (a == null)
        {
            a = string.Empty;
        }
        if (BinaryUtil.IsNonEmpty(b))
        {
            a = a + ResourceStrings2.GetString(-923331296) + b;
        }
        return a;
    }

    public static bool IsRooted(string a)
    {
        return PathUtility.HasSchemeSeparator(a) || PathUtility.IsWindowsDrivePath(a) || PathUtility.IsUncPath(a);
    }

    public static bool HasSchemeSeparator(string a)
    {
        // The colon must sit past index 1, so a drive letter such as "C:" (colon at 1) is not a
        // scheme, while "http:" (colon at 4) is.
        return a.IndexOf(':') > 1;
    }

    public static bool IsAbsolute(string a)
    {
        // Unlike IsRooted, a scheme prefix alone does not count.
        return PathUtility.IsWindowsDrivePath(a) || PathUtility.IsUncPath(a);
    }

    public static bool IsWindowsDrivePath(string a)
    {
        // Needs a letter, a colon and then a slash or backslash, so both "C:" and "C:x" are
        // rejected.
        return a.Length > 2 && PathUtility.IsAsciiLetter(a[0]) && a[1] == ':' && (a[2] == '\\' || a[2] == '/');
    }

    public static bool IsUncPath(string a)
    {
        return a.StartsWith(ResourceStrings2.GetString(-923707963));
    }

    public static bool IsFileUri(string a)
    {
        return a.StartsWith(ResourceStrings2.GetString(-923707956));
    }

    private static bool IsAsciiLetter(char a)
    {
        return (a >= 'a' && a <= 'z') || (a >= 'A' && a <= 'Z');
    }

    public static string JoinPaths(string a, string b)
    {
        // An empty base yields b unchanged. Otherwise the separator is chosen by whether the base
        // already contains the first resource separator, and it is not doubled when the base
        // already ends with it.
        if (!BinaryUtil.IsNonEmpty(a))
        {
            return b;
        }
        string text;
        if (a.IndexOf(ResourceStrings2.GetString(-923277056)) != -1)
        {
            text = ResourceStrings2.GetString(-923277056);
        }
        else
        {
            text = ResourceStrings2.GetString(-923309299);
        }
        if (a.EndsWith(text))
        {
            return a + b;
        }
        return a + text + b;
    }

    public static string JoinSegments(string[] a)
    {
        // Uses the running platform's directory separator, unlike JoinPaths.
        return string.Join(new string(Path.DirectorySeparatorChar, 1), a);
    }

    public static string GetDirectory(string a)
    {
        // The cut keeps at least one character, so "/file" yields "/" and "a/b/c" yields "a/b";
        // with no separator, a default from resources is returned.
        int num = a.LastIndexOfAny(PathUtility.Separators);
        if (num >= 0)
        {
            return a.Substring(0, Math.Max(num, 1));
        }
        return ResourceStrings2.GetString(-923333581);
    }

    public static bool HasFileExtension(string a)
    {
        int num = a.LastIndexOf('.');
        int num2 = a.LastIndexOfAny(PathUtility.Separators);
        int num3 = a.IndexOf(ResourceStrings2.GetString(-923707951));
        // A dot counts only when it comes after the last separator, so "dir.x/file" has no
        // extension. The first occurrence of the resource marker must also not start two
        // characters before that separator.
        return num > num2 && (num3 < 0 || num3 + 2 != num2);
    }

    public static bool IsLeadingFragment(string a)
    {
        return a.StartsWith(ResourceStrings2.GetString(-923331296));
    }

    public static string NormalizeEscape(string a)
    {
        if (!PathUtility.NeedsEscaping(a))
        {
            return a;
        }
        return PathUtility.EscapeInvalidChars(a);
    }

    public static string EscapeInvalidChars(string a)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < a.Length; i++)
        {
            char num = a[i];
            if (PathUtility.IsInvalidChar(num))
            {
                PathUtility.AppendEscaped(stringBuilder, num);
            }
            else
            {
                stringBuilder.Append(num);
            }
        }
        return stringBuilder.ToString();
    }

    public static string UnescapeHex(string a)
    {
        if (!BinaryUtil.IsNonEmpty(a))
        {
            return a;
        }
        StringBuilder stringBuilder = new StringBuilder();
        int i = 0;
        while (i < a.Length)
        {
            char c = a[i];
            // A '%' is examined only when two characters follow it, so a trailing "%4" is copied
            // literally.
            if (c == '%' && i + 2 < a.Length)
            {
                string text = a.Substring(i, 3);
                if (PathUtility.IsEscapeSequence(text))
                {
                    // Consecutive escaped bytes are decoded together as UTF-8.
                    System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
                    // A run such as "%41%42" is gathered into two bytes and becomes "AB".
                    while (i + 2 < a.Length && PathUtility.IsEscapeSequence(a.Substring(i, 3)))
                    {
                        bytes.Add((byte)PathUtility.DecodeEscape(a.Substring(i, 3)));
                        i += 3;
                    }
                    stringBuilder.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                    continue;
                }
            }
            stringBuilder.Append(c);
            i++;
        }
        return stringBuilder.ToString();
    }

    private static bool IsInvalidChar(char a)
    {
        return "\"#<>{}'`".IndexOf(a) >= 0;
    }

    private static bool NeedsEscaping(string a)
    {
        if (!BinaryUtil.IsNonEmpty(a))
        {
            return false;
        }
        // Drive and UNC paths are never escaped. Otherwise escaping is needed for any listed
        // character, or for a '%' that has two characters after it but does not start a valid
        // escape.
        if (PathUtility.IsWindowsDrivePath(a) || PathUtility.IsUncPath(a))
        {
            return false;
        }
        if (a.IndexOfAny(PathUtility.InvalidChars) >= 0)
        {
            return true;
        }
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] == '%' && i + 2 < a.Length && !PathUtility.IsEscapeSequence(a.Substring(i, 3)))
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsEscapeSequence(string a)
    {
        return a.Length == 3 && a[0] == '%' && BinaryUtil.IsHexDigit(a[1]) && BinaryUtil.IsHexDigit(a[2]);
    }

    private static char DecodeEscape(string a)
    {
        // High digit times 16 plus low digit, so "%4F" gives 4*16+15 = 79.
        return (char)(BinaryUtil.HexCharToValue(a[1]) * 16 + BinaryUtil.HexCharToValue(a[2]));
    }

    private static void AppendEscaped(StringBuilder a, char b)
    {
        a.Append('%');
        // The char is narrowed to its low byte before it is written as two hex digits.
        a.Append(BinaryUtil.ByteToHexChars((byte)b));
    }

    private static readonly char[] InvalidChars = "\\\"#<>{}'`".ToCharArray();

    /// <summary>
    /// Both slash kinds count, so Windows and Unix separators split alike.
    /// </summary>
    private static readonly char[] Separators = new char[]
    {
        '/',
        '\\'
    };
}
