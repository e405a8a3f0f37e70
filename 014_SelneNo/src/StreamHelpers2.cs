/*
 * Provides static helpers to read, write, copy and compress streams. Most readers go through
 * ReadFully, which keeps calling Stream.Read until the requested count arrives or the stream ends,
 * so a short result only means end of stream. Non-byte arrays are read as raw bytes through a
 * buffer of at most 4096 bytes. Zlib streams get an integer level mapped onto CompressionLevel.
 * The Ensure methods throw InvalidOperationException when a stream lacks the capability.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

[Api]
internal static class StreamHelpers2
{
    [Api]
    public static string ReadString(Stream stream, int count)
    {
        // If the stream ends early, the unread tail stays zero and is decoded as UTF-8 with the
        // rest.
        var buffer = new byte[count];
        ReadFully(stream, buffer, 0, count);
        return System.Text.Encoding.UTF8.GetString(buffer);
    }

    [Api]
    public static byte[] ReadBytes(Stream stream, int count)
    {
        var buffer = new byte[count];
        ReadFully(stream, buffer, 0, count);
        return buffer;
    }

    [Api]
    internal static int ReadIntoArray(Stream stream, Array array, int offset, int count)
    {
        // A zero count returns before the offset or the array is checked.
        if (count == 0) return 0;

        // Byte arrays go straight to a single Stream.Read call, and its return value is passed on
        // as is.
        if (array is byte[] byteArray)
            return stream.Read(byteArray, offset, count);

        int totalBytesRead;
        int bytesRead;
        var elementSize = ArrayUtils2.GetElementSize(array.GetType().GetElementType());
        // Offset and count are in elements and are turned into bytes: with element size 4, offset
        // 2 and count 3 cover bytes 8 to 20.
        var totalBytesToRead = count * elementSize;

        // The buffer is capped at 4096 bytes, so 10000 bytes are read as 4096, 4096 and 1808.
        var bufferSize = Math.Min(4096, totalBytesToRead);
        var buffer = new byte[bufferSize];

        var index = offset * elementSize;
        var endPosition = index + totalBytesToRead;

        // The end is checked against the byte length of the array; a stream that ends early is
        // handled by the loop below.
        if (endPosition > Buffer.ByteLength(array))
        {
            throw new ArgumentOutOfRangeException($"An array with the length [{array.Length}] is too short to take [{count}] values of type [{array.GetType().GetElementType()?.Name}] at offset [{offset}]");
        }

        totalBytesRead = 0;
        while (index < endPosition)
        {
            var bytesTryRead = Math.Min(bufferSize, endPosition - index);

            bytesRead = ReadFully(stream, buffer, 0, bytesTryRead);

            // End of stream stops the loop. The result counts bytes, not elements, so a partial
            // element may be copied.
            if (bytesRead == 0)
                break;

            Buffer.BlockCopy(buffer, 0, array, index, bytesRead);

            index += bytesRead;
            totalBytesRead += bytesRead;
        }

        return totalBytesRead;
    }

    [Api]
    internal static void WriteArray(Stream stream, Array array, int offset, int count)
    {
        // Segments come from ArrayUtils2.EnumerateByteSegments with a size argument of 4096 and
        // are written in order.
        foreach (var buffer in ArrayUtils2.EnumerateByteSegments(array, offset, count, 4096))
            stream.Write(buffer.Array!, buffer.Offset, buffer.Count);
    }

    [Api]
    internal static int ReadFully(Stream stream, byte[] buffer, int offset, int count)
    {
        var totalBytesRead = 0;
        // Stream.Read may return fewer bytes than asked, so the loop repeats until count is
        // reached or Read returns 0.
        while (totalBytesRead < count)
        {
            var bytesRead = stream.Read(buffer, offset + totalBytesRead, count - totalBytesRead);
            if (bytesRead == 0)
                break;
            totalBytesRead += bytesRead;
        }

        return totalBytesRead;
    }

    [Api]
    internal static void EnsureReadable(Stream stream)
    {
        if (!stream.CanRead)
            throw new InvalidOperationException("The provided stream does not support reading.");
    }

    [Api]
    internal static void EnsureSeekable(Stream stream)
    {
        if (!stream.CanSeek)
            throw new InvalidOperationException("The provided stream does not support seeking.");
    }

    [Api]
    internal static void EnsureWritable(Stream stream)
    {
        if (!stream.CanWrite)
            throw new InvalidOperationException("The provided stream does not support writing.");
    }

    [Api]
    internal static IEnumerable<ArraySegment<byte>> ReadChunks(Stream stream, int bufferSize)
    {
        // The same buffer is reused, so each yielded segment is overwritten when enumeration
        // continues, and callers must copy any data they keep. Only a read of zero bytes ends the
        // sequence.
        var buffer = new byte[bufferSize];
        while (true)
        {
            var actuallyRead = ReadFully(stream, buffer, 0, buffer.Length);
            if (actuallyRead == 0)
                break;
            yield return new ArraySegment<byte>(buffer, 0, actuallyRead);
        }
    }

    [Api]
    internal static Stream OpenZLib(Stream stream, CompressionMode mode, bool leaveOpen)
    {
        // Level 9 maps to SmallestSize when compressing; in Decompress mode the level is ignored.
        return Compress(stream, mode, 9, leaveOpen);
    }

    [Api]
    internal static Stream OpenZLibLevel(Stream stream, int compressionLevel, bool leaveOpen)
    {
        // Levels outside 0 to 9 are clamped first.
        return Compress(stream, CompressionMode.Compress, Math.Clamp(compressionLevel, 0, 9), leaveOpen);
    }

    [Api]
    private static Stream Compress(Stream stream, CompressionMode mode, int compressionLevel, bool leaveOpen)
    {
        var isDecompressMode = mode == CompressionMode.Decompress;
        // Levels 0 to 6 all map to Optimal and 7 to 9 to SmallestSize, so 3 and 6 compress alike.
        var compression = compressionLevel switch
        {
            <= 6 => CompressionLevel.Optimal,
            _ => CompressionLevel.SmallestSize,
        };

        if (isDecompressMode)
            return new ZLibStream(stream, mode, leaveOpen);
        return new ZLibStream(stream, compression, leaveOpen);
    }

    [Api]
    internal static void CopyRange(Stream source, long sourcePosition, Stream destination, long destinationPosition, long count, int bufferSize)
    {
        if (source == null)
            throw new ArgumentNullException(nameof(source));
        if (destination == null)
            throw new ArgumentNullException(nameof(destination));
        // The same object as source and destination is rejected, since both positions are set on
        // it.
        if (ReferenceEquals(source, destination))
            throw new ArgumentException("Source and destination are the same.");
        if (!source.CanSeek)
            throw new ArgumentException("Source stream must be seekable.", nameof(source));
        if (!destination.CanSeek)
            throw new ArgumentException("Destination stream must be seekable.", nameof(destination));
        if (sourcePosition < 0L)
            throw new ArgumentOutOfRangeException(nameof(sourcePosition));
        if (destinationPosition < 0L)
            throw new ArgumentOutOfRangeException(nameof(destinationPosition));
        if (count < 0L)
            throw new ArgumentOutOfRangeException(nameof(count));

        source.Position = sourcePosition;
        destination.Position = destinationPosition;

        var buffer = new byte[bufferSize];
        // A source that ends before count bytes are copied throws EndOfStreamException, after the
        // earlier chunks have already been written to the destination.
        while (count > 0)
        {
            var bytesToRead = (int) Math.Min(buffer.Length, count);
            var read = ReadFully(source, buffer, 0, bytesToRead);
            if (read == 0)
                throw new EndOfStreamException();

            destination.Write(buffer, 0, read);
            count -= read;
        }
    }

    [Api]
    internal static byte[] ReadAllBytes(Stream stream, bool resetToPosition)
    {
        if (resetToPosition)
            stream.Position = 0;

        // The buffer is sized by the whole Length, whatever the current position is.
        var buffer = new byte[stream.Length];
        ReadFully(stream, buffer, 0, buffer.Length);
        return buffer;
    }
}
