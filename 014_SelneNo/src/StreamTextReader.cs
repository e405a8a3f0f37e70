using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SelneNo;


internal sealed class StreamTextReader
{
    public static void Assign(Stream target, StreamContainer container)
    {
        jel.buvd(target, container?.Stream);
    }

    /// <summary>
    /// Reads lazily, so the stream advances only as the sequence is enumerated. One decoder
    /// serves all chunks, so a multi-byte character split across chunks is completed by the next
    /// chunk.
    /// </summary>
    public static IEnumerable<string> ReadChunks(StreamContainer stream, int chunkSize, Encoding encoding)
    {
        var source = stream;
        var size = chunkSize;
        var textEncoding = encoding;
        long read;
        int length = size;
        byte[] bytes;
        bytes = new byte[length];
        Decoder decoder = textEncoding.GetDecoder();
        char[] chars = new char[textEncoding.GetMaxCharCount(length)];
        while ((read = source.Read(bytes, 0, length)) > 0)
        {
            yield return new string(chars, 0, decoder.GetChars(bytes, 0, (int)read, chars, 0));
        }
        int charsLeft = decoder.GetChars(bytes, 0, 0, chars, 0, true);
        if (charsLeft > 0)
        {
            yield return new string(chars, 0, charsLeft);
        }
    }

    public static string ReadUntil(StreamContainer stream, string footer, bool includeFooter, Encoding encoding)
    {
        var buffer = new StringBuilder();
        int index;

        // Chunks are at least 64 bytes and never shorter than the footer.
        var minChunkSize = Math.Max(64, footer.Length);
        var chunkSize = minChunkSize;
        long startPosition = stream.Position;

        // Take part of the data from stream
        foreach (var chunk in ReadChunks(stream, chunkSize, encoding))
        {
            buffer.Append(chunk);

            // Check whether footer is already exist
            var windowSize = chunkSize;
            // Searching the last two windows finds a footer that spans the boundary between two
            // chunks.
            var searchStart = Math.Max(0, buffer.Length - windowSize * 2);

            var tail = buffer.ToString(searchStart, Math.Min(buffer.Length, windowSize * 2));
            index = -1;
            if ((index = tail.IndexOf(footer, StringComparison.InvariantCulture)) >= 0)
            {
                if (!includeFooter)
                {
                    // Remove unnessessary part from buffer
                    buffer.Remove(searchStart + index, buffer.Length - (searchStart + index));
                }
                else
                {
                    // Remove unnessessary part from buffer
                    buffer.Remove(searchStart + index + footer.Length, buffer.Length - (searchStart + index + footer.Length));
                }

                // Moves the stream to startPosition plus the number of bytes kept, so the
                // next read starts after the returned text.
                string result = buffer.ToString();
                stream.Position = startPosition + encoding.GetByteCount(result);
                return result;
            }
        }

        // If no footer is found, all remaining text is returned and the stream is left at its end.
        return buffer.ToString();
    }

    public static string ReadUntil(StreamContainer stream, string footer, bool includeFooter)
    {
        return ReadUntil(stream, footer, includeFooter, Encoding.UTF8);
    }

    public static string ReadUntilAny(StreamContainer stream, string[] footers, bool includeFooter, Encoding encoding)
    {
        // Get the maximum footer length.
        int maxFooterLength = GetMaxFooterLength(footers);
        var buffer = new StringBuilder();
        int index;

        // Size of buffer should mach size of the footer.
        var chunkSize = (int)Math.Min((stream.Length - stream.Position), maxFooterLength);
        long startPosition = stream.Position;
        foreach (var chunk in ReadChunks(stream, chunkSize, encoding))
        {
            buffer.Append(chunk);
            var text = buffer.ToString();
            index = -1;

            var found = false;

            // Footers are tried in array order. Each match truncates the buffer, so later footers
            // can only match earlier text.
            foreach (var footer in footers)
            {
                // Check whether footer is already exist.
                if ((index = text.IndexOf(footer, StringComparison.InvariantCulture)) >= 0)
                {
                    found = true;
                    if (!includeFooter)
                    {
                        // Remove unnessesary part from buffer.
                        buffer.Remove(index, buffer.Length - index);
                    }
                    else
                    {
                        // Remove unnessesary part from buffer.
                        buffer.Remove(index + footer.Length, buffer.Length - (index + footer.Length));
                    }

                    // Either way the stream is moved past the footer, even when the footer is
                    // excluded from the result.
                    stream.Position = startPosition + encoding.GetByteCount(text.Substring(0, index + footer.Length));

                    // A match at index 0 leaves an empty buffer, so no other footer can match.
                    if (index == 0)
                    {
                        break;
                    }

                    text = buffer.ToString();
                }
            }

            if (found)
            {
                break;
            }
        }

        return buffer.ToString();
    }


    /// <summary>
    /// True when any footer is found, including one that ends exactly at the end of the stream.
    /// The position is restored even if reading throws.
    /// </summary>
    public static bool HasDataAfterMarker(StreamContainer stream, string[] footers, Encoding encoding)
    {
        long position = stream.Position;

        try
        {
            // With the footer kept, the text ends with a footer only when one was found.
            string text = ReadUntilAny(stream, footers, true, encoding);
            return footers.Any(footer => text.EndsWith(footer, StringComparison.InvariantCulture));
        }
        finally
        {
            stream.Position = position;
        }
    }

    public static void CopyStream(StreamContainer source, StreamContainer destination)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }
        if (destination == null)
        {
            throw new ArgumentNullException("destination");
        }

        // Copies from the current source position to its end.
        byte[] buffer = new byte[4096];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, read);
        }
    }

    public static string ReadUntilAny(StreamContainer stream, string[] footers, bool includeFooter)
    {
        return ReadUntilAny(stream, footers, includeFooter, Encoding.UTF8);
    }



    /// <summary>
    /// Throws for an empty array or any empty footer.
    /// </summary>
    private static int GetMaxFooterLength(string[] footers)
    {
        if (footers.Length == 0)
        {
            throw new Exception("footers array cannot be empty.");
        }

        int maxLength = -1;
        foreach (var footer in footers)
        {
            if (footer.Length == 0)
            {
                throw new Exception();
            }

            if (footer.Length > maxLength)
            {
                maxLength = footer.Length;
            }
        }

        return maxLength;
    }
}
