/*
 * Path and URI helpers built on plain string scans. They test whether a path is rooted (a colon
 * position, a drive letter or a UNC prefix), join a base with a relative path, split off a '#'
 * fragment, and percent-escape or unescape text. CombinePath unescapes before the rooted test,
 * while ResolveRelativePath tests the raw text. Both return rooted paths unchanged and otherwise
 * hand off to JoinPaths. The directory and extension scans and the escaping check use the static
 * separators and charsToEscape arrays.
 */
using System;
using System.IO;
using System.Text;

internal static class PathUtils
{
    private static readonly char[] charsToEscape;

    private static readonly char[] separators;

    public static string ResolveRelativePath(string basePath, string path)
    {
        if (IsRooted(path))
        {
            return path;
        }

        return JoinPaths(basePath, path);
    }

    public static string CombinePath(string basePath, string path)
    {
        // Unescaping first lets IsRooted see an encoded colon, so "C%3A\x" becomes "C:\x" and is
        // returned as rooted.
        path = UnescapeUri(path);
        if (!IsRooted(path))
        {
            return JoinPaths(basePath, path);
        }

        return path;
    }

    public static string StripFragment(string path)
    {
        // Only the first '#' counts, so "a#b#c" keeps "a".
        int index = path.IndexOf('#');
        if (index < 0)
        {
            return path;
        }

        return path.Substring(0, index);
    }

    public static string GetFragment(string path)
    {
        // Returns everything after the first '#', so "a#b#c" gives "b#c". A trailing '#' gives an
        // empty string, the same result as no '#' at all.
        int index = path.IndexOf('#');
        if (index < 0)
        {
            return string.Empty;
        }

        return path.Substring(index + 1);
    }

    public static string AppendSegment(string path, string segment)
    {
        // A null path is treated as empty, so the result is never null even when the segment has
        // no value.
        if (path == null)
        {
            path = string.Empty;
        }

        if (DataHelper.HasValue(segment))
        {
            return path + StringDecoder.DecodeString(312677356) + segment;
        }

        return path;
    }

    public static bool IsRooted(string path)
    {
        return ContainsDriveSeparator(path) || IsWindowsDrivePath(path) || IsUncPath(path);
    }

    public static bool ContainsDriveSeparator(string path)
    {
        // The colon must sit past index 1. In "C:" the colon is at 1 and does not count, in
        // "file:x" it is at 4 and does, and a missing colon gives -1.
        return path.IndexOf(':') > 1;
    }

    public static bool IsAbsolutePath(string path)
    {
        return IsWindowsDrivePath(path) || IsUncPath(path);
    }

    public static bool IsWindowsDrivePath(string path)
    {
        // Needs at least three characters: "C:\" and "C:/" qualify, while "C:" and "C:x" do not.
        if (path.Length <= 2 || !IsAsciiLetter(path[0]) || path[1] != ':')
        {
            return false;
        }

        return path[2] == '\\' || path[2] == '/';
    }

    public static bool IsUncPath(string path)
    {
        return path.StartsWith(StringDecoder.DecodeString(312487293));
    }

    public static bool IsExtendedPath(string path)
    {
        return path.StartsWith(StringDecoder.DecodeString(312487282));
    }

    private static bool IsAsciiLetter(char character)
    {
        if (character >= 'a' && character <= 'z')
        {
            return true;
        }

        return character >= 'A' && character <= 'Z';
    }

    public static string JoinPaths(string basePath, string path)
    {
        // When DataHelper.HasValue rejects the base, the relative path comes back as is.
        if (!DataHelper.HasValue(basePath))
        {
            return path;
        }

        string separator;
        // The separator follows the base: if the base already contains the first decoded separator
        // it is reused, otherwise the second one is used.
        if (basePath.IndexOf(StringDecoder.DecodeString(312678053)) != -1)
        {
            separator = StringDecoder.DecodeString(312678053);
        }
        else
        {
            separator = StringDecoder.DecodeString(312507021);
        }

        // A base that already ends with the separator gets no second one; the relative path is not
        // checked for a leading separator.
        if (basePath.EndsWith(separator))
        {
            return basePath + path;
        }

        return basePath + separator + path;
    }

    public static string JoinSegments(string[] segments)
    {
        // Uses the platform directory separator, unlike JoinPaths, which takes its separator from
        // the base.
        string separator = new string(Path.DirectorySeparatorChar, 1);
        return string.Join(separator, segments);
    }

    public static string GetDirectoryName(string path)
    {
        int index = path.LastIndexOfAny(separators);
        if (index >= 0)
        {
            // Math.Max keeps at least one character, so a path whose last separator is at index 0
            // yields that character instead of an empty string.
            return path.Substring(0, Math.Max(index, 1));
        }

        return StringDecoder.DecodeString(312690100);
    }

    public static bool HasFileExtension(string path)
    {
        int dotIndex = path.LastIndexOf('.');
        int separatorIndex = path.LastIndexOfAny(separators);
        int markerIndex = path.IndexOf(StringDecoder.DecodeString(312487177));
        // A dot at or before the last separator means no extension, as in "dir.d/file". No dot
        // also gives -1 <= separatorIndex and so false.
        if (dotIndex <= separatorIndex)
        {
            return false;
        }

        if (markerIndex >= 0)
        {
            // When the decoded marker occurs, the result is false only if the last separator sits
            // exactly two characters after the marker's start.
            return markerIndex + 2 != separatorIndex;
        }

        return true;
    }

    public static bool StartsWithSeparator(string path)
    {
        return path.StartsWith(StringDecoder.DecodeString(312677356));
    }

    public static string EscapeUriPath(string path)
    {
        // Escaping runs only when NeedsEscaping says so, so a path that already has valid %XX
        // sequences and no listed characters is left untouched rather than escaped twice.
        if (NeedsEscaping(path))
        {
            return EscapeChars(path);
        }

        return path;
    }

    public static string EscapeChars(string text)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char character = text[i];
            // Only characters in the decoded reserved set are escaped; every other character is
            // copied unchanged.
            if (IsReservedChar(character))
            {
                AppendEscaped(builder, character);
            }
            else
            {
                builder.Append(character);
            }
        }

        return builder.ToString();
    }

    public static string UnescapeUri(string text)
    {
        // Null or empty input is returned exactly as given.
        if (!DataHelper.HasValue(text))
        {
            return text;
        }

        StringBuilder builder = new StringBuilder();
        int i = 0;
        while (i < text.Length)
        {
            char character = text[i];
            // The i + 2 < Length test ensures "%XX" fits, so a '%' in either of the last two
            // positions is copied literally.
            if (character == '%' && i + 2 < text.Length)
            {
                string sequence = text.Substring(i, 3);
                if (IsEscapeSequence(sequence))
                {
                    // Consecutive escaped bytes are decoded together as UTF-8.
                    System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
                    // The run ends at the first position that is not a valid %XX. For example,
                    // "%41%42x" collects 0x41 and 0x42 and then resumes at 'x'.
                    while (i + 2 < text.Length && IsEscapeSequence(text.Substring(i, 3)))
                    {
                        bytes.Add((byte)DecodeEscape(text.Substring(i, 3)));
                        i += 3;
                    }
                    builder.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                    // continue skips the single-character append because i already points past the
                    // decoded run.
                    continue;
                }
            }

            builder.Append(character);
            i++;
        }

        return builder.ToString();
    }

    private static bool IsReservedChar(char character)
    {
        string reserved = StringDecoder.DecodeString(312487199);
        return reserved.IndexOf(character) >= 0;
    }

    private static bool NeedsEscaping(string path)
    {
        if (!DataHelper.HasValue(path))
        {
            return false;
        }

        // Drive and UNC paths are never escaped.
        if (IsWindowsDrivePath(path) || IsUncPath(path))
        {
            return false;
        }

        if (path.IndexOfAny(charsToEscape) >= 0)
        {
            return true;
        }

        // A '%' not followed by two hex digits forces escaping; a '%' within the last two
        // characters is outside this check.
        for (int i = 0; i < path.Length; i++)
        {
            if (path[i] == '%' && i + 2 < path.Length && !IsEscapeSequence(path.Substring(i, 3)))
            {
                return true;
            }
        }

        return false;
    }

    private static bool IsEscapeSequence(string sequence)
    {
        return sequence.Length == 3
            && sequence[0] == '%'
            && DataHelper.IsHexDigit(sequence[1])
            && DataHelper.IsHexDigit(sequence[2]);
    }

    private static char DecodeEscape(string sequence)
    {
        // Multiplies the high digit by 16 and adds the low one, so "%4F" gives 4*16+15 = 79.
        return (char)(DataHelper.HexDigitValue(sequence[1]) * 16 + DataHelper.HexDigitValue(sequence[2]));
    }

    private static void AppendEscaped(StringBuilder builder, char character)
    {
        builder.Append('%');
        builder.Append(DataHelper.ToHexString((byte)character));
    }
}
