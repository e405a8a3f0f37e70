/*
 * Text helpers over a ByteSource: decoding it in chunks, reading up to a pattern or to any of
 * several patterns, checking for a pattern without moving, and copying bytes. The ReadUntil
 * methods gather decoded chunks and search the text gathered so far. On a match they set Position
 * to the start offset plus the encoded byte count of the consumed text. ReadUntil consumes only
 * what it returns, while ReadUntilAny always consumes through the pattern. The overloads without
 * an encoding get one by name from Encodings.
 */
using System;
using System.Linq;

internal sealed partial class StreamHelper4
{
    public StreamHelper4()
    {
    }

    public static void WriteStream(System.IO.Stream s, ByteSource source)
    {
        HexUtil.CopyTo(s, source != null ? source.GetStream() : null);
    }

    public static System.Collections.Generic.IEnumerable<string> ReadChunks(ByteSource s, int chunkSize, System.Text.Encoding encoding)
    {
        return new DecodedTextEnumerator(-2) { Source = s, ChunkSize = chunkSize, Encoding = encoding };
    }

    public static string ReadUntil(ByteSource s, string pattern, bool include, System.Text.Encoding encoding)
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        int start, index;
        // The chunk size is at least 64 and never smaller than the pattern.
        int chunkSize = Math.Max(64, pattern.Length);
        int window;
        long origin = s.Position;
        foreach (string chunk in ReadChunks(s, chunkSize, encoding))
        {
            text.Append(chunk);
            window = Math.Max(chunk.Length, chunkSize);
            // Only the last two windows of text are searched. A pattern split across two chunks is
            // still found, but earlier text is not scanned again. For example, with 300 characters
            // and a window of 64, the search starts at 172.
            start = Math.Max(0, text.Length - window * 2);
            string tail = text.ToString(start, Math.Min(text.Length, window * 2));
            index = -1;
            if ((index = tail.IndexOf(pattern, StringComparison.InvariantCulture)) >= 0)
            {
                if (!include)
                {
                    // Cuts the text at the start of the match, dropping the pattern and anything
                    // decoded after it.
                    text.Remove(start + index, text.Length - (start + index));
                }
                else
                {
                    // Keeps the pattern and drops only the text decoded past it.
                    text.Remove(start + index + pattern.Length, text.Length - (start + index + pattern.Length));
                }
                // Repositions by the byte count of the kept text; origin anchors it.
                string result = text.ToString();
                s.Position = origin + encoding.GetByteCount(result);
                return result;
            }
        }
        // If no pattern is found, all decoded text is returned and Position is not reset.
        return text.ToString();
    }

    public static string ReadUntil(ByteSource s, string pattern, bool include)
    {
        return StreamHelper4.ReadUntil(s, pattern, include, Encodings.GetEncodingByName(ResourceStrings.GetString(-1405839079)));
    }

    public static string ReadUntilAny(ByteSource s, string[] patterns, bool include, System.Text.Encoding encoding)
    {
        System.Text.StringBuilder text;
        int index;
        long origin;
        string current;
        bool found;

        // Throws if the array is empty or if any pattern is empty.
        int longest = StreamHelper4.MaxLength(patterns);

        text = new System.Text.StringBuilder();
        // The chunk size is the longest pattern length, capped by the bytes left in the source. If
        // no bytes remain, it is 0.
        int chunkSize = (int)Math.Min(s.Length - s.Position, longest);
        origin = s.Position;
        foreach (string chunk in ReadChunks(s, chunkSize, encoding))
        {
            text.Append(chunk);
            // Unlike ReadUntil, this searches the whole accumulated text on every chunk.
            current = text.ToString();
            index = -1;
            found = false;
            // Patterns are tried in array order, and each one is searched in text that earlier
            // matches have already cut. Later matches can therefore only shorten the result, and
            // Position follows the last pattern that matched.
            foreach (string pattern in patterns)
            {
                if ((index = current.IndexOf(pattern, StringComparison.InvariantCulture)) < 0)
                    continue;

                found = true;
                // With or without include the position skips past the pattern, consuming it.
                s.Position = origin + encoding.GetByteCount(current.Substring(0, index + pattern.Length));
                if (!include)
                {
                    text.Remove(index, text.Length - index);
                }
                else
                {
                    text.Remove(index + pattern.Length, text.Length - (index + pattern.Length));
                }

                // A match at index 0 leaves no earlier text to search, so the remaining patterns
                // are skipped.
                if (index == 0) break;
                current = text.ToString();
            }

            if (found)
                break;
        }

        return text.ToString();
    }

    public static bool ContainsAny(ByteSource s, string[] patterns, System.Text.Encoding encoding)
    {
        long origin = s.Position;
        try
        {
            string text = StreamHelper4.ReadUntilAny(s, patterns, true, encoding);
            // With the pattern kept, the text ends with a pattern only when one was found,
            // including one at the very end.
            return patterns.Any(pattern => text.EndsWith(pattern, StringComparison.InvariantCulture));
        }
        finally
        {
            // Position is restored even when reading throws, so the check never moves the source.
            s.Position = origin;
        }
    }

    public static void CopyStream(ByteSource source, ByteSource target)
    {
        if (source == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405839052));
        if (target == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405839045));

        byte[] buffer = new byte[4096];
        int count;
        // Copies in 4096-byte blocks until Read returns 0 or less.
        while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            target.Write(buffer, 0, count);
        }
    }

    public static string ReadUntilAny(ByteSource s, string[] patterns, bool include)
    {
        return StreamHelper4.ReadUntilAny(s, patterns, include, Encodings.GetEncodingByName(ResourceStrings.GetString(-1405839079)));
    }

    private static int MaxLength(string[] patterns)
    {
        if (patterns.Length == 0)
            throw new Exception(ResourceStrings.GetString(-1405839026));

        // Starts below any valid length, so the first pattern always sets the maximum.
        int longest = -1;
        foreach (string pattern in patterns)
        {
            if (pattern.Length == 0)
                throw new Exception();
            if (pattern.Length > longest)
                longest = pattern.Length;
        }

        return longest;
    }
}
