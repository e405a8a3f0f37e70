/*
 * Helpers for moving bytes and typed arrays between streams and memory in bounded chunks, plus
 * stream capability checks and a compression stream factory. ReadFully is the base loop: it calls
 * Read until the requested count arrives or the stream ends. ReadString, ReadBytes, ReadArray and
 * EnumerateSegments build on it. Typed arrays are moved as raw bytes through a buffer of at most
 * 4096 bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

[MarkerAttribute2]
internal static partial class StreamChunker
{
    [MarkerAttribute2]
    public static string ReadString(Stream stream, int count)
    {
        // If the stream ends early, the unfilled bytes stay zero and decode as NUL characters.
        byte[] bytes = new byte[count];
        ReadFully(stream, bytes, 0, count);

        return Encoding.UTF8.GetString(bytes);
    }

    [MarkerAttribute2]
    public static byte[] ReadBytes(Stream stream, int count)
    {
        byte[] bytes = new byte[count];
        ReadFully(stream, bytes, 0, count);

        return bytes;
    }

    [MarkerAttribute2]
    internal static int ReadArray(Stream stream, Array array, int offset, int count)
    {
        if (count == 0)
            return 0;

        // Byte arrays take one plain Read, which may return fewer bytes than count.
        if (array is byte[] bytes)
            return stream.Read(bytes, offset, count);

        // offset and count are in elements and become byte positions through the element size.
        // With an element size of 4, offset 2 and count 1000 cover bytes 8 to 4008, read through a
        // 4000-byte buffer.
        int elementSize = ArrayChunking.GetElementSize(array.GetType().GetElementType());
        int totalBytes = count * elementSize;
        int bufferSize = Math.Min(4096, totalBytes);
        byte[] buffer = new byte[bufferSize];

        var position = offset * elementSize;
        var end = position + totalBytes;
        // The end is checked against the byte length of the array, so the elements must fit in
        // it; a stream that ends early is handled by the loop below.
        if (end > Buffer.ByteLength(array))
            throw new ArgumentOutOfRangeException(StringTable.d(2013453607));

        int totalRead = 0;
        while (position < end)
        {
            int toRead = Math.Min(bufferSize, end - position);
            var read = ReadFully(stream, buffer, 0, toRead);
            // After a short chunk, the next ReadFully returns 0 and ends the loop. The result
            // counts bytes, not elements.
            if (read == 0)
                break;
            Buffer.BlockCopy(buffer, 0, array, position, read);
            position += read;
            totalRead += read;
        }

        return totalRead;
    }

    [MarkerAttribute2]
    internal static void WriteArray(Stream stream, Array array, int offset, int count)
    {
        // ArrayChunking.ToByteSegments splits the element range into byte segments of at most
        // 4096.
        foreach (ArraySegment<byte> segment in ArrayChunking.ToByteSegments(array, offset, count, 4096))
            stream.Write(segment.Array, segment.Offset, segment.Count);
    }

    [MarkerAttribute2]
    internal static int ReadFully(Stream stream, byte[] buffer, int offset, int count)
    {
        int total = 0;
        while (total < count)
        {
            // A return of 0 means the stream has ended, so total can be below count; callers have
            // to compare it themselves.
            int read = stream.Read(buffer, offset + total, count - total);
            if (read == 0)
                break;
            total += read;
        }

        return total;
    }

    [MarkerAttribute2]
    internal static void RequireReadable(Stream stream)
    {
        if (!stream.CanRead)
            throw new InvalidOperationException(StringTable.d(2013453610));
    }

    [MarkerAttribute2]
    internal static void RequireSeekable(Stream stream)
    {
        if (!stream.CanSeek)
            throw new InvalidOperationException(StringTable.d(2013453596));
    }

    [MarkerAttribute2]
    internal static void RequireWritable(Stream stream)
    {
        if (!stream.CanWrite)
            throw new InvalidOperationException(StringTable.d(2013453582));
    }

    [MarkerAttribute2]
    internal static IEnumerable<ArraySegment<byte>> EnumerateSegments(Stream stream, int count)
    {
        // Each block is read lazily as enumeration reaches it, so the stream must stay open until
        // then. A count of 10000 yields blocks of 4096, 4096 and 1808.
        for (int i = 0; i < count; i += 4096)
            yield return new ArraySegment<byte>(
                ReadBytes(stream, Math.Min(4096, count - i)),
                0,
                Math.Min(4096, count - i));
    }

    [MarkerAttribute2]
    internal static Stream CreateCompressionStream(Stream stream, CompressionMode mode, bool leaveOpen)
    {
        // Level 9 is used by default.
        return CreateCompressionStream(stream, mode, 9, leaveOpen);
    }

    [MarkerAttribute2]
    internal static Stream CreateCompressionStream(Stream stream, int level, bool leaveOpen)
    {
        return CreateCompressionStream(stream, CompressionMode.Compress, level, leaveOpen);
    }

    [MarkerAttribute2]
    private static Stream CreateCompressionStream(Stream stream, CompressionMode mode, int level, bool leaveOpen)
    {
        var isDecompress = mode == CompressionMode.Decompress;

        level = MathClamp.d(level, 0, 9);

        // Decompression ignores the level.
        if (isDecompress)
            return new CompressionStream(stream, CompressionDirection.Decompress, leaveOpen);

        CompressionLevel compressionLevel = (CompressionLevel)level;
        return new CompressionStream(stream, CompressionDirection.Compress, compressionLevel, leaveOpen);
    }
}
