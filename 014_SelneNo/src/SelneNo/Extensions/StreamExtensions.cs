namespace SelneNo.Extensions;

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Provides useful methods for <see cref="Stream" />.
/// </summary>
public static class StreamExtensions
{
     /// <summary> 
     /// Return the MemoryStream without any arguments 
     /// </summary> 
     /// <returns></returns> 
     public static Stream CreateMemoryStream()
     {
          return new MemoryStream(); 
     } 
  
     /// <summary> 
     /// Return the MemoryStream with the given capacity 
     /// </summary> 
     /// <param name="capacity"></param> 
     /// <returns></returns> 
     public static Stream CreateMemoryStreamWithSize(int capacity)
     {
          return new MemoryStream(capacity); 
     } 
  
     /// <summary> 
     /// Return the MemoryStream from the bytes 
     /// </summary> 
     /// <param name="array"></param> 
     /// <returns></returns> 
     public static Stream CreateMemoryStreamFromBytes(byte[] array)
     {
          return new MemoryStream(array); 
     } 
  
     /// <summary> 
     /// Return the FileStream with the given path and file mode 
     /// </summary> 
     /// <param name="path"></param> 
     /// <param name="fileMode"></param> 
     /// <returns></returns> 
     public static Stream CreateFileStream(string path, FileMode fileMode)
     {
          return new FileStream(path, fileMode); 
     } 

	public static string ReadUtf8String(this Stream stream, int length)
	{
		var bytes = new byte[length];
		// If the stream ends early, the unread tail stays zero and decodes as NUL characters.
		_ = stream.ReadFully(bytes, 0, length);
		var result = Encoding.UTF8.GetString(bytes);

		return result;
	}

	public static byte[] ReadAndReturnByteArray(this Stream stream, int length)
	{
		var bytes = new byte[length];
		// On a short stream the array keeps its full length, with zero bytes after the data read.
		_ = stream.ReadFully(bytes, 0, length);

		return bytes;
	}

    internal static int ReadIntoArray(this Stream stream, Array array, int offset, int count)
    {
        // A zero count returns before any read or length check.
        if (count == 0)
        {
            return 0;
        }

        byte[] bytes;
        int result;

        bytes = array as byte[];

        if (bytes != null)
        {
            // A byte array is read directly with one Read call, which may return fewer than count
            // bytes.
            result = stream.Read(bytes, offset, count);
        }
        else
        {
            var elementSize = ArrayHelper.GetElementSize(array.GetType().GetElementType());
            var length = count * elementSize;
            // Copies go through a scratch buffer of at most 4096 bytes; 10 ints need only 40
            // bytes, so the buffer is 40 bytes long.
            var bufferLength = Math.Min(4 * 1024, length);
            bytes = new byte[bufferLength];

            // Offset and count are in elements, so both are scaled to bytes; for an int array with
            // offset 2 and count 10, bytes 8 through 47 are filled.
            offset *= elementSize;
            var max = offset + length;
            if (max > array.Length * elementSize)
            {
                throw new ArgumentOutOfRangeException("Count must be less than the length of array");
            }

            var totalCount = 0;
            while (offset < max)
            {
                var readCount = Math.Min(bufferLength, max - offset);
                int read = stream.ReadFully(bytes, 0,readCount);
                if (read == 0)
                {
                    break;
                }

                // BlockCopy offsets are in bytes, so the scaled offset is used and a partial
                // element may be written at the end of the stream.
                Buffer.BlockCopy((Array)bytes, 0, array, offset, read);
                offset += read;
                totalCount += read;
            }

            result = totalCount;
        }

        return result;        
    }

    internal static void WriteArrayChunked(this Stream stream, Array array, int offset, int count)
    {
        // Writes in segments of at most 4096 bytes, as given by ArrayHelper.EnumerateSegments.
        foreach (var chunk in ArrayHelper.EnumerateSegments(array, offset, count, 4 * 1024))
        {
            stream.Write(chunk.Array, chunk.Offset, chunk.Count);
        }
    }

    internal static int ReadFully(this Stream stream, byte[] bytes, int offset, int count)
    {
        int totalCount = 0;
        while (totalCount < count)
        {
            // Read may return fewer bytes than asked, so this loops until count is reached or the
            // stream ends.
            int read = stream.Read(bytes, offset + totalCount, count - totalCount);
            if (read == 0)
            {
                break;
            }
            totalCount += read;
        }
        // The result is less than count only when the stream ended first.
        int result = totalCount;
        return result;
    }

    internal static void EnsureCanRead(this Stream stream)
    {
        if (!stream.CanRead)
        {
            throw new InvalidOperationException("The stream is not readable.");
        }
    }

    internal static void EnsureCanSeek(this Stream stream)
    {
        if (!stream.CanSeek)
        {
            throw new InvalidOperationException("The stream is not seekable.");
        }
    }

    internal static void EnsureCanWrite(this Stream stream)
    {
        if (!stream.CanWrite)
        {
            throw new InvalidOperationException("The stream is not writeable.");
        }
    }

    /// <summary>
    /// Converts a stream to a sequence of stream chunks.
    /// </summary>
    /// <param name="stream">The source steam.</param>
    /// <param name="chunkSize">An amount of stream to be read for every chunk.</param>
    internal static IEnumerable<ArraySegment<byte>> ReadChunks(this Stream stream, int chunkSize)
    {
        // One buffer is reused for every chunk, so a caller must copy a segment's data before
        // asking for the next one.
        var buffer = new byte[chunkSize];

        while (true)
        {
            int readSoFar;
            var readCount = stream.ReadFully(buffer, 0, buffer.Length);

            readSoFar = readCount;
            // A chunk shorter than chunkSize means the stream ended, and the final segment yielded
            // is always empty.
            yield return new ArraySegment<byte>(buffer, 0, readSoFar);

            // Otherwise we're done reading.
            if (readSoFar <= 0)
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Compresses the <see cref="Stream"/>.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="mode">The mode.</param>
    /// <param name="asyncDecompress">if set to <c>true</c> [asynchronous decompress].</param>
    /// <returns>Compressed stream.</returns>
    internal static Stream CreateCompressionStream(this Stream source, CompressionMode mode, bool asyncDecompress)
    {
       // Without a level, the highest level 9 is used.
       return CreateCompressionStream(source, mode, 9, asyncDecompress);
    }

    /// <summary>
    /// Compresses the specified level.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="level">The level.</param>
    /// <param name="asyncDecompress">If set to <c>true</c> [asynchronous decompress].</param>
    /// <returns>Compressed stream.</returns>
    internal static Stream CreateCompressionStream(this Stream source, int level, bool asyncDecompress)
    {
        return CreateCompressionStream(source, CompressionMode.Compress, level, asyncDecompress);
    }

    /// <summary>
    /// Compresses the Stream source.
    /// </summary>
    /// <param name="source">The source stream.</param>
    /// <param name="mode">Compresses or uncompresses the stream</param>
    /// <param name="level">A value between 0 and 9 where 1 is fastest (least compressed)</param>
    /// <returns>A compressed or decompressed Stream.</returns>
    private static Stream CreateCompressionStream(this Stream source, CompressionMode mode, int level, bool asyncDecompress)
    {
        bool isDecompress = mode == CompressionMode.Decompress;

        // Levels outside 0 to 9 are clamped, so 12 becomes 9 and -1 becomes 0.
        level = RangeHelper.Clamp(level, 0, 9);
        Stream target;
        if (isDecompress)
        {
            // Decompression ignores the level.
            target = new CompressionStream(source, StreamDirection.Decompress, asyncDecompress);
        }
        else
        {
            // The clamped level maps directly onto CompressionLevelValue.
            var zipLevel = (CompressionLevelValue)level;
            target = new CompressionStream(source, StreamDirection.Compress, zipLevel, asyncDecompress);
        }

        return target;
    }
}
