using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenviNor.CadExceptions;

/// <summary>
/// Helpers for copying and scanning streams.
/// </summary>
internal sealed class StreamHelper
{
    /// <summary>
    /// Saves the specified source stream to buffer.
    /// </summary>
    /// <param name="sourceStream">
    /// The source stream.
    /// </param>
    /// <param name="streamContainer">
    /// The container.
    /// </param>
    public static void CopyStreamTo(System.IO.Stream sourceStream, ZenviNor.StreamContainer streamContainer)
    {
        if (sourceStream == null)
        {
            throw new ArgumentNullException(nameof(sourceStream));
        }

        if (streamContainer == null)
        {
            throw new ArgumentNullException(nameof(streamContainer));
        }
        // Copies the whole source from position 0 onward, whatever its current position, in chunks
        // of at most 1 MiB.
        var originalSourceStreamLength = sourceStream.Length;
        var buffer = new byte[1024 * 1024];
        var leftLength = originalSourceStreamLength;

        int bytesRead;
        long position = 0;
        sourceStream.Position = 0;
        while (leftLength > 0)
        {
            var chunkLength = (int)Math.Min(leftLength, 1024 * 1024);
            // The position is set again before each read so that every chunk starts exactly where
            // the last one ended.
            sourceStream.Position = position;
            bytesRead = sourceStream.Read(buffer, 0, chunkLength);
            // A short read is treated as an error rather than retried, so the source must deliver
            // each full chunk in a single Read call.
            if (bytesRead != chunkLength)
            {
                throw new ImageSaveException($"Stream read error expected {chunkLength} but got {bytesRead}");
            }

            streamContainer.Write(buffer, 0, bytesRead);
            leftLength -= bytesRead;
            position += bytesRead;
        }
    }

    /// <summary>
    /// Reads the container as a sequence of decoded text chunks.
    /// </summary>
    public static IEnumerable<string> ReadTextChunks(ZenviNor.StreamContainer container, int chunkSize, Encoding encoding)
    {
        // One decoder serves all chunks, so a multi-byte character split across a chunk
        // boundary is completed by the next chunk.
        var buffer = new byte[chunkSize];
        var decoder = encoding.GetDecoder();
        var chars = new char[encoding.GetMaxCharCount(chunkSize)];
        int bytesRead;
        while ((bytesRead = container.Read(buffer, 0, chunkSize)) > 0)
        {
            yield return new string(chars, 0, decoder.GetChars(buffer, 0, bytesRead, chars, 0));
        }
        var charsLeft = decoder.GetChars(buffer, 0, 0, chars, 0, true);
        if (charsLeft > 0)
        {
            yield return new string(chars, 0, charsLeft);
        }
    }

    /// <summary>
    /// Reads text up to the specified marker.
    /// </summary>
    public static string ReadUntil(ZenviNor.StreamContainer container, string marker, bool includeMarker, Encoding encoding)
    {
        var builder = new StringBuilder();
        // The chunk is at least as long as the marker, so the marker spans at most two chunks.
        int chunkSize = Math.Max(64, marker.Length);
        long startPosition = container.Position;
        foreach (string chunk in ReadTextChunks(container, chunkSize, encoding))
        {
            builder.Append(chunk);
            int length = Math.Max(chunk.Length, chunkSize);
            // Only the last two chunks' worth of text is searched, which catches a marker that
            // straddles a chunk boundary without rescanning the whole builder.
            int start = Math.Max(0, builder.Length - (length * 2));
            string tail = builder.ToString(start, Math.Min(builder.Length, length * 2));
            int index = tail.IndexOf(marker, StringComparison.InvariantCulture);
            if (index >= 0)
            {
                if (!includeMarker)
                {
                    builder.Remove(start + index, builder.Length - (start + index));
                }
                else
                {
                    builder.Remove(start + index + marker.Length, builder.Length - (start + index + marker.Length));
                }

                // The position is rewound by the byte count of the characters kept.
                string result = builder.ToString();
                container.Position = startPosition + encoding.GetByteCount(result);
                return result;
            }
        }

        // If the marker is never found, all the remaining text is returned and the container is
        // left at its end.
        return builder.ToString();
    }

    /// <summary>
    /// Reads text up to the specified marker using the default encoding.
    /// </summary>
    public static string ReadUntil(ZenviNor.StreamContainer container, string marker, bool includeMarker)
    {
        return ReadUntil(container, marker, includeMarker, EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923738961)));
    }

    /// <summary>
    /// Reads text up to any of the specified markers.
    /// </summary>
    public static string ReadUntilAny(ZenviNor.StreamContainer container, string[] markers, bool includeMarker, Encoding encoding)
    {
        int maxLength = GetMaxLength(markers);
        var builder = new StringBuilder();
        // Chunks are the length of the longest marker, limited by the bytes left. At the end of
        // the stream this is 0, and then nothing is read.
        int chunkSize = (int)Math.Min(container.Length - container.Position, (long)maxLength);
        long startPosition = container.Position;
        foreach (string chunk in ReadTextChunks(container, chunkSize, encoding))
        {
            builder.Append(chunk);
            string text = builder.ToString();
            int index;
            bool found = false;
            foreach (string marker in markers)
            {
                // Each marker that matches trims the text further, so the earliest match among the
                // markers decides the result.
                if ((index = text.IndexOf(marker, StringComparison.InvariantCulture)) >= 0)
                {
                    found = true;
                    if (!includeMarker)
                    {
                        builder.Remove(index, builder.Length - index);
                    }
                    else
                    {
                        builder.Remove(index + marker.Length, builder.Length - (index + marker.Length));
                    }

                    // The position moves past the marker either way, so even when the marker is
                    // excluded the next read starts after it.
                    container.Position = startPosition + encoding.GetByteCount(text.Substring(0, index + marker.Length));

                    // A match at offset 0 cannot be shortened any further, so the remaining
                    // markers are skipped.
                    if (index == 0)
                    {
                        break;
                    }

                    text = builder.ToString();
                }
            }

            if (found)
            {
                break;
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Reads text up to any of the specified markers using the default encoding.
    /// </summary>
    public static string ReadUntilAny(ZenviNor.StreamContainer container, string[] markers, bool includeMarker)
    {
        return ReadUntilAny(container, markers, includeMarker, EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923738961)));
    }

    private static int GetMaxLength(string[] markers)
    {
        // Rejects an empty marker list and any empty marker, because an empty marker would match
        // at every position.
        if (markers.Length == 0)
        {
            throw new Exception(ResourceStrings2.GetString(-923738948));
        }

        int maxLength = -1;
        foreach (string marker in markers)
        {
            if (marker.Length == 0)
            {
                throw new Exception();
            }

            if (marker.Length > maxLength)
            {
                maxLength = marker.Length;
            }
        }

        return maxLength;
    }

    /// <summary>
    /// Determines whether the container holds any of the specified markers after its current position.
    /// </summary>
    public static bool ContainsAny(ZenviNor.StreamContainer container, string[] markers, Encoding encoding)
    {
        // The position is always restored in the finally block, so this check does not consume any
        // input.
        long position = container.Position;
        try
        {
            string text = ReadUntilAny(container, markers, true, encoding);
            // With the marker kept, the text ends with a marker only when one was found, including
            // one that ends exactly at the end of the stream.
            return markers.Any(marker => text.EndsWith(marker, StringComparison.InvariantCulture));
        }
        finally
        {
            container.Position = position;
        }
    }

    /// <summary>
    /// Copies the rest of the source container to the target container.
    /// </summary>
    public static void CopyStream(ZenviNor.StreamContainer source, ZenviNor.StreamContainer target)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923738978));
        }

        if (target == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923739037));
        }

        // Copies from the current source position, unlike CopyStreamTo, which starts from 0.
        var buffer = new byte[4096];
        int bytesRead;
        while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            target.Write(buffer, 0, bytesRead);
        }
    }
}
