/*
 * Classifies path strings as absolute when they have a scheme colon, a drive root or a UNC prefix.
 * Relative paths are combined with a base path using the base's separator style. It also splits
 * and appends '#' fragments and converts between raw and percent-escaped forms. CombineDecoded
 * runs UnescapeHex before the absolute check, so escaped characters are decoded before the path is
 * classified. Both escaping and decoding rely on IsHexEscape to decide what counts as a valid %XX
 * escape.
 */
using System;
using System.IO;
using System.Text;

internal static class UriPathHelper
{
    /// <summary>
    /// Holds the same eleven characters that IsUnsafeChar tests; any one of them makes
    /// NeedsEscaping return true.
    /// </summary>
    private static readonly char[] UnsafeChars;

    /// <summary>
    /// Both slash styles, used by GetDirectory and HasExtension to find the last separator.
    /// </summary>
    private static readonly char[] Separators;

    public static string CombineIfRelative(string basePath, string path)
    {
        if (!IsAbsolutePath(path))
        {
            return CombinePath(basePath, path);
        }

        return path;
    }

    public static string CombineDecoded(string basePath, string path)
    {
        path = UnescapeHex(path);
        if (!IsAbsolutePath(path))
        {
            return CombinePath(basePath, path);
        }

        return path;
    }

    public static string StripFragment(string path)
    {
        int index = path.IndexOf('#');
        if (index < 0)
        {
            return path;
        }

        // Returns everything before the first '#'. GetFragment returns what follows it, or an
        // empty string when there is no '#'.
        return path.Substring(0, index);
    }

    public static string GetFragment(string path)
    {
        int index = path.IndexOf('#');
        if (index < 0)
        {
            return string.Empty;
        }

        return path.Substring(index + 1);
    }

    public static string AppendIfNotEmpty(string path, string fragment)
    {
        if (path == null)
        {
            path = string.Empty;
        }

        // The '#' is added only when HexCodec.kuf(fragment) is true; a null path is first turned
        // into an empty string.
        if (HexCodec.kuf(fragment))
        {
            return path + "#" + fragment;
        }

        return path;
    }

    public static bool IsAbsolutePath(string path)
    {
        if (!HasSchemeColon(path) && !IsDriveRooted(path))
        {
            return IsUncPath(path);
        }

        return true;
    }

    public static bool HasSchemeColon(string path)
    {
        // The index must exceed 1 so that a drive-letter colon at index 1 is not taken as a
        // scheme: "ab:x" counts, "c:\x" does not.
        return path.IndexOf(':') > 1;
    }

    public static bool IsRootedPath(string path)
    {
        if (!IsDriveRooted(path))
        {
            return IsUncPath(path);
        }

        return true;
    }

    public static bool IsDriveRooted(string path)
    {
        // At least three characters are needed, so "C:" alone is not rooted, and "C:x" fails the
        // separator test.
        if (path.Length <= 2)
        {
            return false;
        }

        return IsAsciiLetter(path[0]) && path[1] == ':' && (path[2] == '\\' || path[2] == '/');
    }

    public static bool IsUncPath(string path)
    {
        return path.StartsWith("\\\\");
    }

    public static bool IsFileUri(string path)
    {
        return path.StartsWith("//");
    }

    private static bool IsAsciiLetter(char value)
    {
        if (value >= 'a' && value <= 'z')
        {
            return true;
        }

        if (value >= 'A')
        {
            return value <= 'Z';
        }

        return false;
    }

    /// <summary>
    /// The base decides the separator: any backslash in it selects "\", otherwise "/". Base "a/b"
    /// with "c" gives "a/b/c", and base "a\b\" with "c" gives "a\b\c" without a doubled separator.
    /// </summary>
    public static string CombinePath(string basePath, string path)
    {
        if (!HexCodec.kuf(basePath))
        {
            return path;
        }

        string separator;
        if (basePath.IndexOf("\\") != -1)
        {
            separator = "\\";
        }
        else
        {
            separator = "/";
        }

        if (basePath.EndsWith(separator))
        {
            return basePath + path;
        }

        return basePath + separator + path;
    }

    public static string JoinPath(string[] parts)
    {
        // Uses the platform's directory separator, unlike CombinePath.
        return string.Join(new string(Path.DirectorySeparatorChar, 1), parts);
    }

    public static string GetDirectory(string path)
    {
        int index = path.LastIndexOfAny(Separators);
        if (index >= 0)
        {
            // Math.Max keeps a leading separator, so "/a" gives "/" rather than an empty string,
            // while "a/b" gives "a".
            return path.Substring(0, Math.Max(index, 1));
        }

        // Returned when the path has no separator at all.
        return "./../";
    }

    public static bool HasExtension(string path)
    {
        int dotIndex = path.LastIndexOf('.');
        int separatorIndex = path.LastIndexOfAny(Separators);
        int schemeIndex = path.IndexOf("://");
        return dotIndex > separatorIndex && (schemeIndex < 0 || !(schemeIndex + 2 == separatorIndex));
    }

    public static bool IsExtendedPath(string path)
    {
        return path.StartsWith("#");
    }

    public static string EscapeIfNeeded(string path)
    {
        if (!NeedsEscaping(path))
        {
            return path;
        }

        return EscapeChars(path);
    }

    public static string EscapeChars(string path)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < path.Length; i++)
        {
            char c = path[i];
            if (IsUnsafeChar(c))
            {
                AppendEscaped(stringBuilder, c);
            }
            else
            {
                stringBuilder.Append(c);
            }
        }

        return stringBuilder.ToString();
    }

    public static string UnescapeHex(string path)
    {
        if (!HexCodec.kuf(path))
        {
            return path;
        }

        StringBuilder stringBuilder = new StringBuilder();
        int index = 0;
        while (index < path.Length)
        {
            char c = path[index];
            // Needs the '%' plus two more characters, so a short tail such as "a%2" is copied
            // literally.
            if (c == '%' && index + 2 < path.Length)
            {
                string escape = path.Substring(index, 3);
                if (IsHexEscape(escape))
                {
                    // Consecutive escapes are decoded together as UTF-8 bytes, so "%C3%A9"
                    // yields one char.
                    System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
                    while (index + 2 < path.Length && IsHexEscape(path.Substring(index, 3)))
                    {
                        bytes.Add((byte)DecodeHexEscape(path.Substring(index, 3)));
                        index += 3;
                    }
                    stringBuilder.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                    continue;
                }
            }

            stringBuilder.Append(c);
            index++;
        }

        return stringBuilder.ToString();
    }

    private static bool IsUnsafeChar(char value)
    {
        return " <>{}|^[]`\"".IndexOf(value) >= 0;
    }

    private static bool NeedsEscaping(string path)
    {
        if (!HexCodec.kuf(path))
        {
            return false;
        }

        // Drive-rooted and UNC paths are never reported as needing escapes.
        if (IsDriveRooted(path) || IsUncPath(path))
        {
            return false;
        }

        if (path.IndexOfAny(UnsafeChars) >= 0)
        {
            return true;
        }

        // A '%' that starts a three-character run which is not a valid escape also triggers
        // escaping. A '%' within the last two characters is not checked.
        for (int i = 0; i < path.Length; i++)
        {
            if (path[i] == '%' && i + 2 < path.Length)
            {
                string escape = path.Substring(i, 3);
                if (!IsHexEscape(escape))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private static bool IsHexEscape(string escape)
    {
        if (escape.Length == 3 && escape[0] == '%' && HexCodec.kuj(escape[1]))
        {
            return HexCodec.kuj(escape[2]);
        }

        return false;
    }

    private static char DecodeHexEscape(string escape)
    {
        // Combines the two digit values as first * 16 + second.
        return (char)(HexCodec.d(escape[1]) * 16 + HexCodec.d(escape[2]));
    }

    private static void AppendEscaped(StringBuilder builder, char value)
    {
        builder.Append('%');
        builder.Append(HexCodec.d((byte)value));
    }

    static UriPathHelper()
    {
        UnsafeChars = new char[11]
        {
            ' ', '<', '>', '{', '}', '|', '^', '[', ']', '`',
            '"'
        };
        Separators = new char[2] { '/', '\\' };
    }
}
