using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

#pragma warning disable 1591

/// <summary>
/// System.IO.Stream extensions methods.
/// </summary>
internal static class StreamHelper
{
    /// <summary>
    /// Reads the string.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="length">The string length</param>
    /// <returns>String value.</returns>
    public static string ReadUtf8String(this Stream source, int length)
    {
		var bytes = new byte[length];
		// A short stream leaves the rest of the buffer zero and does not throw.
		source.ReadFully(bytes, 0, length);
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Reads the bytes.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="length">The byte count</param>
    /// <returns>Byte array.</returns>
    public static byte[] ReadBytes(this Stream source, int length)
    {
        var value = new byte[length];
        // A short read returns the array with trailing zeros and does not throw.
        source.ReadFully(value, 0, length);
        return value;
    }

    /// <summary>
    /// Reads the array.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="array">The array.</param>
    /// <param name="index">The index.</param>
    /// <param name="count">The count.</param>
    /// <returns>Total number of readed bytes</returns>
    internal static int ReadArray(this Stream source, Array array, int index, int count)
    {
        // Zero-count reads return at once.
        if (count == 0)
            return 0;

		// Byte arrays are read directly with a single Read, which can return fewer than count
		// bytes.
		if (array is byte[] buffer)
		{
            return source.Read(buffer, index, count);
		}

        int length = ArrayHelper2.GetElementSize(array.GetType().GetElementType());
        // index and count are in elements; they are converted to bytes using the element size, so
        // 3 ints at index 2 start at byte 8 and span 12.
        var countInBytes = count * length;
        var bufferLen = Math.Min(4096, countInBytes);
        buffer = new byte[bufferLen];
        var startOffset = index * length;
        var bytesTotal = startOffset + countInBytes;
        // Compares the end offset with the byte length of the array; a stream that ends early is
        // handled by the loop below.
        if (bytesTotal > Buffer.ByteLength(array))
        	throw new ArgumentOutOfRangeException(StringTable.GetString(1522904337));

        var result = 0;
        while (startOffset < bytesTotal)
        {
            var bytesCount = Math.Min(bufferLen, bytesTotal - startOffset);
            var copied = source.ReadFully(buffer, 0, bytesCount);
            // Stops early at the end of the stream; the return value then counts only the bytes
            // copied.
            if (copied == 0) break;

            Buffer.BlockCopy(buffer, 0, array, startOffset, copied);
            startOffset += copied;
            result += copied;
        }

        return result;
    }

    /// <summary>
    /// Writes the array.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="value">The source.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    internal static void WriteArray(this Stream source, Array value, int offset, int count)
    {
        // Writes in 4096-byte segments to avoid one large copy of non-byte arrays.
        foreach (var chunk in ArrayHelper2.AsSegments(value, offset, count, 4096))
        {
            source.Write(chunk.Array, chunk.Offset, chunk.Count);
        }
    }

    /// <summary>
    /// Reads a few bytes from the current source stream and writes them to a byte array.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="buffer">
    ///     When this method returns, contains the specified byte array with the values between
    ///     <paramref name="offset" /> and (<paramref name="offset" /> + <paramref name="count" />
    ///     - 1) replaced by the bytes read from the current source.
    /// </param>
    /// <param name="offset">
    ///     The byte offset in
    ///     <paramref name="buffer" />
    ///     at which to begin
    ///     writing data from the source stream.
    /// </param>
    /// <param name="count">The maximum number of bytes to read.</param>
    /// <returns>
    ///     The total number of bytes read.
    /// </returns>
    internal static int ReadFully(this Stream source, byte[] buffer, int offset, int count)
	{
		var i = 0;
		while (i < count)
		{
			var num = source.Read(buffer, offset + i, count - i);
			// Read returns 0 only at the end of the stream, so the loop stops with fewer than
			// count bytes.
			if (num == 0)
			{
				break;
			}

			i += num;
		}

		return i;
	}

    /// <summary>
    /// Ensures the stream is readable.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <exception cref="System.InvalidOperationException"> When stream is not readable.</exception>
    internal static void RequireReadable(this Stream source)
    {
        if (!source.CanRead)
			throw new InvalidOperationException(StringTable.GetString(1522904346));
    }

    /// <summary>
    /// Ensures the stream is seekable.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <exception cref="System.InvalidOperationException"> When stream is not seekable.</exception>
    internal static void RequireSeekable(this Stream source)
    {
        if (!source.CanSeek)
			throw new InvalidOperationException(StringTable.GetString(1522904328));
    }

    /// <summary>
    /// Ensures the stream is writable.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <exception cref="System.InvalidOperationException"> When stream is not writable.</exception>
    internal static void RequireWritable(this Stream source)
    {
        if (!source.CanWrite)
			throw new InvalidOperationException(StringTable.GetString(1522904574));
    }

    /// <summary>
    /// Returns chunks of the specified stream with specified size.
    /// </summary>
    /// <param name="source">The source stream.</param>
    /// <param name="chunkSize">Chunk size.</param>
    /// <returns></returns>
    internal static IEnumerable<ArraySegment<byte>> EnumerateChunks(this Stream source, int chunkSize)
    {
        var buffer = new byte[chunkSize];
        int total;
        do
        {
            total = source.ReadFully(buffer, 0, buffer.Length);
            // The same buffer is reused, so each segment is valid only until the next one is
            // produced. The last segment is empty, marking the end.
            yield return new ArraySegment<byte>(buffer, 0, total);
        } while (total > 0);
    }

    internal static Stream CreateCompressionStream(this Stream stream, CompressionMode mode, bool isStreamExternal)
    {
        // Level 9 is used when only a mode is given; it matters only for compression.
        return stream.CreateCompressionStream(mode, 9, isStreamExternal);
    }

    internal static Stream CreateCompressionStream(this Stream stream, int level, bool isStreamExternal)
    {
        return stream.CreateCompressionStream(CompressionMode.Compress, level, isStreamExternal);
    }

    private static Stream CreateCompressionStream(this Stream stream, CompressionMode mode, int level, bool isStreamExternal)
    {
        var decompress = mode == CompressionMode.Decompress;
        // Levels outside 0 to 9 are clamped, so 12 becomes 9.
        level = GeometryMath.Clamp(level, 0, 9);

        if (decompress)
        {
            return new CompressionStream(stream, CompressionDirection.Decompress, isStreamExternal);
        }

        var zlibCompressionLevel = (CompressionStrength) level;
        return new CompressionStream(stream, CompressionDirection.Compress, zlibCompressionLevel, isStreamExternal);
    }
}
