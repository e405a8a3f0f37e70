/*
 * Reads text from a StreamContainer in chunks and stops at a delimiter, leaving the stream
 * positioned right after the consumed text. ReadChunks decodes fixed-size byte chunks with one
 * stateful decoder. ReadUntil and ReadUntilAny append chunks, search the growing text and trim it
 * at the delimiter. They then reset Position by the encoded byte count of the consumed text,
 * because the chunked reads have usually gone further. PeekAny runs ReadUntilAny and restores the
 * start position afterwards.
 */
using SelneNo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class StreamTextReader {
    public StreamTextReader() {
    }
    public static void SetStreamSource(System.IO.Stream a, StreamContainer b) {
        // b's Stream is the copy target; when b is null, null is passed on as the target.
        GeneralUtils.CopyStream(a, b != null ? b.Stream : null);
    }
    public static IEnumerable<string> ReadChunks(StreamContainer source, int chunkSize, Encoding encoding) {
        // The last chunk may be shorter than chunkSize. One decoder serves all chunks, so a
        // multi-byte character split across chunks is completed by the next chunk.
        byte[] buffer = new byte[chunkSize];
        Decoder decoder = encoding.GetDecoder();
        // GetMaxCharCount sizes the array so one chunk's decoded characters always fit.
        char[] chars = new char[encoding.GetMaxCharCount(chunkSize)];
        int read;
        while ((read = source.Read(buffer, 0, chunkSize)) > 0) {
            yield return new string(chars, 0, decoder.GetChars(buffer, 0, read, chars, 0));
        }
        // The flush call passes no bytes and makes the decoder emit anything still held from an
        // incomplete trailing byte sequence.
        int charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
        if (charsLeft > 0) {
            yield return new string(chars, 0, charsLeft);
        }
    }
    public static string ReadUntil(StreamContainer stream, string delimiter, bool includeDelimiter, Encoding encoding) {
        StringBuilder text = new StringBuilder();
        int windowStart, found;
        // chunkSize is at least 64 and never less than the delimiter's length in characters.
        int chunkSize = Math.Max(64, delimiter.Length);
        int recent;
        long start = stream.Position;
        // Chunks are produced lazily, so returning from inside the loop stops further reading.
        foreach (string chunk in ReadChunks(stream, chunkSize, encoding)) {
            text.Append(chunk);
            recent = Math.Max(chunk.Length, chunkSize);
            // Only the last 2*recent characters are searched, which covers a delimiter split
            // between the previous and the current chunk; text length 200 with recent 64 puts the
            // window start at 72.
            windowStart = Math.Max(0, text.Length - recent * 2);
            string tail = text.ToString(windowStart, Math.Min(text.Length, recent * 2));
            // found is relative to the window, so windowStart is added back before trimming.
            if ((found = tail.IndexOf(delimiter, StringComparison.InvariantCulture)) >= 0) {
                if (!includeDelimiter) {
                    text.Remove(windowStart + found, text.Length - (windowStart + found));
                } else {
                    text.Remove(windowStart + found + delimiter.Length, text.Length - (windowStart + found + delimiter.Length));
                }
                // The stream moves by the bytes of the kept text, so the next read starts after it.
                string result = text.ToString();
                stream.Position = start + encoding.GetByteCount(result);
                return result;
            }
        }
        // With no delimiter found, all remaining text is returned and the stream is left where the
        // last read ended.
        return text.ToString();
    }
    public static string ReadUntil(StreamContainer stream, string delimiter, bool includeDelimiter) {
        // Uses an encoding looked up by a name from the string table.
        return ReadUntil(stream, delimiter, includeDelimiter, EncodingHelper.GetEncodingByName(StringTable.GetString(1522536985)));
    }
    public static string ReadUntilAny(StreamContainer stream, string[] delimiters, bool includeDelimiter, Encoding encoding) {
        StringBuilder text;
        int found;
        long start;
        string current;
        bool matched;
        // Throws when the array is empty or contains an empty delimiter.
        int maxLength = GetMaxLength(delimiters);
        text = new StringBuilder();
        // The chunk size is the longest delimiter's length, capped at the bytes left, so it is 0
        // when the stream is already at its end.
        int chunkSize = (int)Math.Min(stream.Length - stream.Position, (long)maxLength);
        start = stream.Position;
        foreach (string chunk in ReadChunks(stream, chunkSize, encoding)) {
            text.Append(chunk);
            // Unlike ReadUntil, the whole accumulated text is searched on every chunk.
            current = text.ToString();
            matched = false;
            // Delimiters are tried in array order against the trimmed text, so a later delimiter
            // found earlier in the text shortens the result and moves Position back to just after
            // it.
            foreach (string delimiter in delimiters) {
                if ((found = current.IndexOf(delimiter, StringComparison.InvariantCulture)) >= 0) {
                    matched = true;
                    if (!includeDelimiter) {
                        text.Remove(found, text.Length - found);
                    } else {
                        text.Remove(found + delimiter.Length, text.Length - (found + delimiter.Length));
                    }
                    // Either way the stream is positioned past the delimiter, so the delimiter is
                    // consumed even when it is excluded.
                    stream.Position = start + encoding.GetByteCount(current.Substring(0, found + delimiter.Length));
                    // Nothing can match before index 0, so the remaining delimiters are skipped.
                    if (found == 0) {
                        break;
                    }
                    current = text.ToString();
                }
            }
            if (matched) {
                break;
            }
        }
        return text.ToString();
    }
    public static bool PeekAny(StreamContainer stream, string[] delimiters, Encoding encoding) {
        // The start is saved so the finally block restores Position even when ReadUntilAny throws,
        // so the check consumes nothing.
        long start = stream.Position;
        try {
            string text = ReadUntilAny(stream, delimiters, true, encoding);
            // With the delimiter kept, the text ends with a delimiter only when one was found,
            // including one that ends exactly at the end of the stream.
            return delimiters.Any(delimiter => text.EndsWith(delimiter, StringComparison.InvariantCulture));
        } finally {
            stream.Position = start;
        }
    }
    public static void CopyStream(StreamContainer source, StreamContainer target) {
        if (source == null) {
            throw new ArgumentNullException(StringTable.GetString(1522536970));
        }
        if (target == null) {
            throw new ArgumentNullException(StringTable.GetString(1522537215));
        }
        // Copies in 4096-byte blocks from source's current position until Read returns 0; neither
        // stream is repositioned afterwards.
        byte[] buffer = new byte[4096];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0) {
            target.Write(buffer, 0, read);
        }
    }
    public static string ReadUntilAny(StreamContainer stream, string[] delimiters, bool includeDelimiter) {
        return ReadUntilAny(stream, delimiters, includeDelimiter, EncodingHelper.GetEncodingByName(StringTable.GetString(1522536985)));
    }
    private static int GetMaxLength(string[] values) {
        if (values.Length == 0) {
            throw new Exception(StringTable.GetString(1522537184));
        }
        // Starting at -1, any non-empty delimiter replaces it, so {"ab","xyz"} gives 3.
        int max = -1;
        foreach (string value in values) {
            if (value.Length == 0) {
                throw new Exception();
            }
            if (value.Length > max) {
                max = value.Length;
            }
        }
        return max;
    }
}
