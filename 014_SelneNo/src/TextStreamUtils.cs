/*
 * Helpers that read text from a StreamContainer through an Encoding, scan it for markers without
 * regard to case, and move the stream position to just after what was consumed. ReadLines decodes
 * fixed-size byte chunks rather than lines, and ReadUntil and ReadUntilAny build on it.
 * ReachesEndAfter runs ReadUntilAny and then restores the position. Positions are recomputed with
 * GetByteCount on the decoded text, so they land right only when the bytes read re-encode to the
 * same count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SelneNo;

internal sealed class TextStreamUtils
{
    public static void CopyStream(Stream source, StreamContainer destination)
    {
        // A null destination passes null on to yzw rather than throwing here.
        StreamCopier.yzw(source, destination?.Stream);
    }

    /// <summary>
    /// One decoder serves all chunks, so a multi-byte character split across two chunks is
    /// completed by the next chunk.
    /// </summary>
    public static IEnumerable<string> ReadLines(StreamContainer source, int bufferSize, Encoding encoding)
    {
        byte[] buffer = new byte[bufferSize];
        Decoder decoder = encoding.GetDecoder();
        // Sized with GetMaxCharCount so that the chars of any full chunk fit.
        char[] chars = new char[encoding.GetMaxCharCount(bufferSize)];
        int count;
        while ((count = source.Read(buffer, 0, bufferSize)) > 0)
            yield return new string(chars, 0, decoder.GetChars(buffer, 0, count, chars, 0));
        // The flushing call after the last chunk emits whatever the decoder still holds from a
        // trailing incomplete sequence.
        int charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
        if (charsLeft > 0)
            yield return new string(chars, 0, charsLeft);
    }

    public static string ReadUntil(StreamContainer source, string marker, bool includeMarker, Encoding encoding)
    {
        StringBuilder stringBuilder = new StringBuilder();

        // Chunks are at least 64 bytes, or the marker length when that is longer.
        var searchLength = Math.Max(64, marker.Length);
        int index;
        long position = source.Position;
        foreach (var text in ReadLines(source, searchLength, encoding))
        {
            stringBuilder.Append(text);
            var val = Math.Max(text.Length, searchLength);
            // Only the last 2×val characters are searched, which is enough to catch a marker split
            // across the previous and the current chunk. Example: with 64-char chunks and a
            // 10-char marker, after the third chunk the builder holds 192 chars and chars 64..191
            // are searched.
            var startIndex = Math.Max(0, stringBuilder.Length - (val * 2));

            var tagValue = stringBuilder.ToString(startIndex, Math.Min(stringBuilder.Length, val * 2));
            if ((index = tagValue.IndexOf(marker, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                if (!includeMarker)
                    stringBuilder.Remove(startIndex + index, stringBuilder.Length - (startIndex + index));
                else
                    stringBuilder.Remove(startIndex + index + marker.Length, stringBuilder.Length - (startIndex + index + marker.Length));

                // The stream is moved back to just after the returned text, by its byte count.
                string result = stringBuilder.ToString();
                source.Position = position + encoding.GetByteCount(result);
                return result;
            }
        }

        // When no marker is found, everything to the end is returned and the stream is left where
        // reading stopped.
        return stringBuilder.ToString();
    }

    public static string ReadUntil(StreamContainer source, string marker, bool includeMarker) { string r = ReadUntil(source, marker, includeMarker, EncodingLookup.ayzw(ResourceStrings.abpd(-1713600642))); return r; }

    public static string ReadUntilAny(StreamContainer source, string[] markers, bool includeMarker, Encoding encoding)
    {
        int maxSearchLength = GetMaxLength(markers);
        StringBuilder stringBuilder = new StringBuilder();
        // The chunk size is the longest marker length, capped by the bytes left, which makes it 0
        // at the end of the stream.
        int val = (int)Math.Min(source.Length - source.Position, maxSearchLength);
        long position = source.Position;
        foreach (var text in ReadLines(source, val, encoding))
        {
            stringBuilder.Append(text);
            // The whole accumulated text is searched after each chunk.
            string tagValue = stringBuilder.ToString();
            int index = -1;
            bool found = false;
            // Markers are tried in array order, and each hit truncates the builder and rescans
            // what remains for later markers, so the result ends at the earliest hit. Example:
            // markers {"b","a"} on "xaxb" with the marker excluded: "b" cuts the text to "xax",
            // then "a" cuts it to "x", and the position goes after "xa".
            foreach (var val2 in markers)
            {
                if ((index = tagValue.IndexOf(val2, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    found = true;
                    if (!includeMarker)
                    {
                        stringBuilder.Remove(index, stringBuilder.Length - index);
                    }
                    else
                    {
                        stringBuilder.Remove(index + val2.Length, stringBuilder.Length - (index + val2.Length));
                    }

                    // The position goes past the marker even when includeMarker leaves it out of
                    // the result, unlike in ReadUntil.
                    source.Position = position + encoding.GetByteCount(tagValue.Substring(0, index + val2.Length));

                    // No later marker can come before a hit at index 0, so the scan stops.
                    if (index == 0)
                        break;

                    tagValue = stringBuilder.ToString();
                }
            }

            if (found)
                break;
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Returns true when any marker is found, including one that ends exactly at the end of the
    /// stream; the stream position is always put back as it was.
    /// </summary>
    public static bool ReachesEndAfter(StreamContainer source, string[] markers, Encoding encoding)
    {
        bool flag = false;
        long position = source.Position;
        try
        {
            string text = ReadUntilAny(source, markers, true, encoding);
            // With includeMarker true the text ends with the last marker that truncated it, so any
            // hit yields true.
            flag = markers.Any(marker => text.EndsWith(marker, StringComparison.OrdinalIgnoreCase));
        }
        finally
        {
            source.Position = position;
        }

        return flag;
    }

    public static void CopyTo(StreamContainer source, StreamContainer destination)
    {
        if (source == null)
            throw new ArgumentNullException(ResourceStrings.abpd(-1713600663));

        if (destination == null)
            throw new ArgumentNullException(ResourceStrings.abpd(-1713600740));

        // Copies from the current source position in 4096-byte blocks until Read returns 0;
        // neither stream is rewound here.
        byte[] buffer = new byte[4096];
        int val;
        while ((val = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, val);
        }
    }

    public static string ReadUntilAny(StreamContainer source, string[] markers, bool includeMarker) { string r = ReadUntilAny(source, markers, includeMarker, EncodingLookup.ayzw(ResourceStrings.abpd(-1713600642))); return r; }

    private static int GetMaxLength(string[] markers)
    {
        // An empty array or an empty marker throws, so the chunk size in ReadUntilAny is at least
        // 1 unless the stream is exhausted.
        if (markers.Length == 0)
        {
            throw new Exception(ResourceStrings.abpd(-1713600745));
        }

        int result = -1;
        foreach (var text in markers)
        {
            if (text.Length == 0)
            {
                throw new Exception();
            }

            if (text.Length > result)
            {
                result = text.Length;
            }
        }

        return result;
    }
}
