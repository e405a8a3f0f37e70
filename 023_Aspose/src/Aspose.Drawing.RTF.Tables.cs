/*
 * Resolves, splits, escapes and classifies path and URI strings. A relative path is joined to a
 * base with a separator, while an absolute one is returned as is. A path counts as absolute when
 * it has a colon past index 1, a drive-letter prefix or a resource-defined network prefix.
 * Escaping runs only when NeedsEscaping finds an illegal character or a stray '%'. Unescaping
 * decodes only well-formed %XX triples and keeps everything else literally.
 */
using System;
using System.IO;

/// <summary>
/// Combines, escapes and inspects paths and URIs.
/// </summary>
internal static class PathUtil
{
    /// <summary>
    /// Any of these characters makes NeedsEscaping report that the value must be escaped.
    /// </summary>
    static readonly char[] IllegalFileNameChars = new[] { ' ', '<', '>', '{', '}', '|', '^', '[', ']', '`', '"' };
    /// <summary>
    /// Both slash kinds count as separators in GetParentDirectory and HasFileExtension.
    /// </summary>
    static readonly char[] IllegalFileNameChars2 = new[] { '/', '\\' };
    public static string ResolveAgainst(string partName, string path)
    {
        return IsAbsoluteOrRooted(path) ? path : JoinWithSeparator(partName, path);
    }

    /// <summary>
    /// Decoding happens before the absolute test, so "ab%3Ac" becomes "ab:c", counts as having a
    /// scheme and is returned without joining.
    /// </summary>
    public static string ResolveUnescaped(string partName, string path) { path = UnescapeString(path); return IsAbsoluteOrRooted(path) ? path : JoinWithSeparator(partName, path); }

    /// <summary>
    /// Keeps the text before the first '#'; without a '#' the input comes back unchanged.
    /// </summary>
    public static string StripFragment(string partName) { int index = partName.IndexOf('#'); if (index < 0) return partName; return partName.Substring(0, index); }

    /// <summary>
    /// Everything after the first '#' is returned, so "a#b#c" gives "b#c"; without a '#' the result
    /// is empty.
    /// </summary>
    public static string GetFragment(string partName)
    {
        int index = partName.IndexOf('#');
        if (index < 0) return string.Empty;
        else return partName.Substring(index + 1);
    }

    /// <summary>
    /// A null base becomes empty, and the resource separator plus path are added only when
    /// HexUtil.IsNotEmpty(path) holds.
    /// </summary>
    public static string AppendQuery(string partName, string path) { if (partName == null) partName = string.Empty; if (HexUtil.IsNotEmpty(path)) return partName + ResourceStrings.GetString(-1405616290) + path; return partName; }

    /// <summary>
    /// Checks whether the supplied path is absolute. A path is absolute if it has a scheme marker, a drive letter or a network prefix.
    /// </summary>
    public static bool IsAbsoluteOrRooted(string path) { return HasSchemeMarker(path) || IsWindowsDrivePath(path) || IsNetworkPath(path); }

    /// <summary>
    /// The colon must sit at index 2 or later, so a one-letter drive such as "C:" is not taken as a
    /// scheme.
    /// </summary>
    public static bool HasSchemeMarker(string path) { return path.IndexOf(':') > 1; }
    public static bool IsRooted(string path)
    {
        return IsWindowsDrivePath(path) || IsNetworkPath(path);
    }

    public static bool IsWindowsDrivePath(string path)
    {
        // Needs at least three characters: an ASCII letter, a colon, then a slash or backslash;
        // "C:" or "C:x" gives false.
        return path.Length > 2 && IsValidDriveChar(path[0]) && path[1] == ':' && (path[2] == '\\' || path[2] == '/');
    }

    public static bool IsNetworkPath(string path)
    {
        return path.StartsWith(ResourceStrings.GetString(-1405616282));
    }

    public static bool IsFileUri(string path)
    {
        return path.StartsWith(ResourceStrings.GetString(-1405616273));
    }

    private static bool IsValidDriveChar(char value) { return ((value >= 'a') && (value <= 'z')) || ((value >= 'A') && (value <= 'Z')); }

    /// <summary>
    /// An empty path1 returns path2 as is. The first resource separator is used if path1 already
    /// contains it, otherwise the second one, and it is added only when path1 does not already end
    /// with it.
    /// </summary>
    public static string JoinWithSeparator(string path1, string path2) { if (!HexUtil.IsNotEmpty(path1)) return path2; string str; if (path1.IndexOf(ResourceStrings.GetString(-1405616270)) != -1) str = ResourceStrings.GetString(-1405616270); else str = ResourceStrings.GetString(-1405648651); if (path1.EndsWith(str)) return path1 + path2; return path1 + str + path2; }

    public static string JoinPathParts(string[] parts)
    {
        // Uses the platform separator, unlike JoinWithSeparator, which picks its separator from
        // the content of path1.
        return string.Join(new string(Path.DirectorySeparatorChar, 1), parts);
    }

    /// <summary>
    /// Math.Max keeps a leading separator, so "/a" gives "/" rather than an empty string; with no
    /// separator at all a resource string is returned.
    /// </summary>
    public static string GetParentDirectory(string source) { int lastSeparator = source.LastIndexOfAny(IllegalFileNameChars2); if (lastSeparator >= 0) return source.Substring(0, Math.Max(lastSeparator, 1)); return ResourceStrings.GetString(-1405736708); }

    public static bool HasFileExtension(string source)
    {
        // The last dot must come after the last separator, so "dir.d/file" has no extension
        // because the dot at index 3 precedes the slash at index 5.
        int lastDot = source.LastIndexOf('.'); int lastSeparator = source.LastIndexOfAny(IllegalFileNameChars2); int lastProto = source.IndexOf(ResourceStrings.GetString(-1405616262));
        return (lastDot > lastSeparator) && (lastProto < 0 || lastProto + 2 != lastSeparator);
    }

    public static bool IsQueryString(string source)
    {
        return source.StartsWith(ResourceStrings.GetString(-1405616290));
    }

    public static string EscapeIfNeeded(string value) { if (!NeedsEscaping(value)) return value; return EscapeString(value); }
    public static string EscapeString(string value)
    {
        // Each character in the reserved set becomes '%' plus hex digits, and all other characters
        // are copied unchanged.
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(); for (int i = 0; i < value.Length; i++)
        {
            char c = value[i];
            if (IsReservedChar(c)) AppendEscaped(buffer, c);
            else buffer.Append(c);
        }
        return buffer.ToString();
    }

    public static string UnescapeString(string value)
    {
        if (!HexUtil.IsNotEmpty(value)) return value;
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        int i = 0; while (i < value.Length)
        {
            char s = value[i];
            // Two characters must follow the '%', so a trailing "%4" is copied literally.
            if (s == '%' && i + 2 < value.Length)
            {
                string port = value.Substring(i, 3);
                // An invalid triple such as "%zz" keeps the '%' and resumes at the next character.
                if (IsEscapedCharValue(port))
                {
                    str.Append(DecodeEscapedChar(port));
                    i += 3;
                    continue;
                }
            }
            str.Append(s);
            i++;
        }
        return str.ToString();
    }

    static bool IsReservedChar(char c)
    {
        return ResourceStrings.GetString(-1405618048).IndexOf(c) >= 0;
    }

    private static bool NeedsEscaping(string value)
    {
        if (!HexUtil.IsNotEmpty(value))
            return false;
        // Drive and network paths are never escaped, even when they contain spaces.
        if (IsWindowsDrivePath(value) || IsNetworkPath(value))
            return false;
        if (value.IndexOfAny(IllegalFileNameChars) >= 0)
            return true;
        for (int i = 0; i < value.Length; i++)
        {
            // A '%' that does not start a valid %XX triple forces escaping, so it is encoded
            // instead of being decoded later.
            if (value[i] == '%' && (i + 2 < value.Length) && !IsEscapedCharValue(value.Substring(i, 3)))
                return true;
        }
        return false;
    }

    static bool IsEscapedCharValue(string value)
    {
        return value.Length == 3 && value[0] == '%' && HexUtil.IsHex(value[1]) && HexUtil.IsHex(value[2]);
    }

    static char DecodeEscapedChar(string value)
    {
        // The high hex digit is weighted by 16, so "%41" gives 4 * 16 + 1 = 65.
        return (char)(HexUtil.ToByte(value[1]) * 0x10 + HexUtil.ToByte(value[2]));
    }

    static void AppendEscaped(System.Text.StringBuilder sb, char c)
    {
        sb.Append('%');
        sb.Append(HexUtil.ToHexString((byte)c));
    }
}
