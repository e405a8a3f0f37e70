/*
 * String helpers for joining, splitting, testing and percent-encoding paths and URIs, working on
 * plain text rather than System.Uri. A relative path is joined to a base using a separator chosen
 * from the base. The absolute test combines a scheme check, a drive-letter check and a file-scheme
 * prefix. DecodeEscapes turns runs of %XX escapes into UTF-8 text. EncodeIfNeeded escapes reserved
 * characters only when the path holds unsafe characters or a '%' not followed by two hex digits.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Static helper methods for path and uri resolution
/// </summary>
internal static class UriPathUtil
{
    //fields
    private static readonly char[] unsafeChars = new char[]
    {
        ' ', '<', '>', '{', '}', '|', '^', '[', ']', '`', '"'
    };
    private static readonly char[] separators = new char[]
    {
        '/', '\\'
    };

    //methods
    public static string CombineRelative(string basePath, string path)
    {
        if (IsAbsolute(path) == false)
        {
            return JoinWithSeparator(basePath, path);
        }
        return path;
    }

    public static string CombineDecoded(string basePath, string path)
    {
        // Decoding comes before the absolute test, so an escaped colon can make the path count as
        // absolute.
        path = DecodeEscapes(path);
        if (IsAbsolute(path) == false)
        {
            return JoinWithSeparator(basePath, path);
        }
        return path;
    }

    public static string GetPathWithoutFragment(string path)
    {
        int index = path.IndexOf('#');
        if (index < 0)
        {
            return path;
        }
        return path.Substring(0, index);
    }

    public static string GetFragment(string path)
    {
        // Only the first '#' splits the path, so the fragment may itself contain '#'.
        int index = path.IndexOf('#');
        if (index < 0)
        {
            return string.Empty;
        }
        return path.Substring(index + 1);
    }

    public static string AppendFragment(string path, string fragment)
    {
        if (path == null)
        {
            path = string.Empty;
        }
        if (GeneralUtils.HasText(fragment))
        {
            return path + StringTable.GetString(1522945851) + fragment;
        }
        return path;
    }

    public static bool IsAbsolute(string path)
    {
        return HasScheme(path) || IsWindowsDrivePath(path) || IsFileScheme(path);
    }

    public static bool HasScheme(string path)
    {
        // Counts a colon only past index 1, so 'c:x' is not a scheme but 'http:x' is; a colon
        // later in the path also counts.
        return path.IndexOf(':') > 1;
    }

    public static bool IsRooted(string path)
    {
        return IsWindowsDrivePath(path) || IsFileScheme(path);
    }

    public static bool IsWindowsDrivePath(string path)
    {
        // Needs a letter, a colon and a slash or backslash, as in 'C:\x' or 'c:/x'; 'C:' alone is
        // too short.
        return path.Length > 2 && IsAsciiLetter(path[0]) && path[1] == ':' && (path[2] == '\\' || path[2] == '/');
    }

    public static bool IsFileScheme(string path)
    {
        return path.StartsWith(StringTable.GetString(1522889098));
    }

    public static bool IsOtherScheme(string path)
    {
        return path.StartsWith(StringTable.GetString(1522888829));
    }

    private static bool IsAsciiLetter(char c)
    {
        return c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z';
    }

    public static string JoinWithSeparator(string basePath, string path)
    {
        // An empty base returns path unchanged.
        if (!GeneralUtils.HasText(basePath))
        {
            return path;
        }
        string separator;
        // Whichever separator string the base already contains is reused, and none is added if the
        // base already ends with it.
        if (basePath.IndexOf(StringTable.GetString(1522944738)) != -1)
        {
            separator = StringTable.GetString(1522944738);
        }
        else
        {
            separator = StringTable.GetString(1522870010);
        }
        if (basePath.EndsWith(separator))
        {
            return basePath + path;
        }
        return basePath + separator + path;
    }

    public static string JoinSegments(string[] segments)
    {
        return string.Join(new string(System.IO.Path.DirectorySeparatorChar, 1), segments);
    }

    public static string GetDirectory(string path)
    {
        int index = path.LastIndexOfAny(separators);
        if (index >= 0)
        {
            // Math.Max keeps a leading separator, so '/a' yields '/' rather than an empty string.
            // A path with no separator returns a table string instead.
            return path.Substring(0, System.Math.Max(index, 1));
        }
        return StringTable.GetString(1522932884);
    }

    public static bool IsFilePath(string path)
    {
        int dotIndex = path.LastIndexOf('.');
        int separatorIndex = path.LastIndexOfAny(separators);
        int schemeIndex = path.IndexOf(StringTable.GetString(1522888806));
        // A dot after the last separator marks a file, unless that separator lies exactly two
        // characters after the table string's position.
        return dotIndex > separatorIndex && (schemeIndex < 0 || !((schemeIndex + 2) == separatorIndex));
    }

    public static bool IsRootRelative(string path)
    {
        return path.StartsWith(StringTable.GetString(1522945851));
    }

    public static string EncodeIfNeeded(string path)
    {
        if (!NeedsEncoding(path))
        {
            return path;
        }
        return EncodeUri(path);
    }

    public static string EncodeUri(string path)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < path.Length; ++i)
        {
            char c = path[i];
            if (IsReservedChar(c))
            {
                AppendEscaped(builder, c);
            }
            else
            {
                builder.Append(c);
            }
        }
        return builder.ToString();
    }

    public static string DecodeEscapes(string path)
    {
        if (!GeneralUtils.HasText(path))
        {
            return path;
        }
        StringBuilder builder = new StringBuilder();
        int index = 0;
        while (index < path.Length)
        {
            char c = path[index];
            // A '%' in the last two positions cannot hold two digits and is copied as is.
            if (c == '%' && (index + 2) < path.Length)
            {
                string escape = path.Substring(index, 3);
                if (IsEscapeSequence(escape))
                {
                    // Each escape skips the '%' and both hex digits, e.g. "%20" consumes 3
                    // characters and emits one space; consecutive escaped bytes are decoded
                    // together as UTF-8.
                    List<byte> bytes = new List<byte>();
                    while ((index + 2) < path.Length && IsEscapeSequence(path.Substring(index, 3)))
                    {
                        bytes.Add((byte)DecodeEscape(path.Substring(index, 3)));
                        index += 0x03;
                    }
                    // Encoding.UTF8 replaces invalid byte runs with U+FFFD.
                    builder.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                    continue;
                }
            }
            builder.Append(c);
            index++;
        }
        return builder.ToString();
    }

    private static bool IsReservedChar(char c)
    {
        // A character is reserved if it appears in this table string.
        return StringTable.GetString(1522888808).IndexOf(c) >= 0;
    }

    private static bool NeedsEncoding(string path)
    {
        if (!GeneralUtils.HasText(path))
        {
            return false;
        }
        // Drive paths and file-scheme paths are never encoded.
        if (IsWindowsDrivePath(path) || IsFileScheme(path))
        {
            return false;
        }
        if (path.IndexOfAny(unsafeChars) >= 0)
        {
            return true;
        }
        for (int i = 0; i < path.Length; ++i)
        {
            // A '%' followed by two characters that are not both hex digits forces encoding; a '%'
            // in the last two positions does not.
            if (path[i] == '%' && (i + 2) < path.Length && !IsEscapeSequence(path.Substring(i, 3)))
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsEscapeSequence(string text)
    {
        return text.Length == 3 && text[0] == '%' && GeneralUtils.IsHexDigit(text[1]) && GeneralUtils.IsHexDigit(text[2]);
    }

    private static char DecodeEscape(string text)
    {
        // Example: '%4A' gives 4*16+10 = 74.
        return (char)(GeneralUtils.HexDigitValue(text[1]) * 0x10 + GeneralUtils.HexDigitValue(text[2]));
    }

    private static void AppendEscaped(StringBuilder builder, char c)
    {
        builder.Append('%');
        // Casting to byte keeps only the char's low 8 bits.
        builder.Append(GeneralUtils.ByteToHexChars((byte)c));
    }
}
