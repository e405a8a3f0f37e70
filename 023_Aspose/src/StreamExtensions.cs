using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>Read/write helpers for streams.</summary>
[MarkerAttribute2]
internal static class StreamExtensions
{
    [MarkerAttribute2]
    public static string ReadString(Stream stream, int length)
    {
        var array = new byte[length];
        ReadFully(stream, array, 0, length);
        return Encoding.UTF8.GetString(array);
    }

    [MarkerAttribute2]
    public static byte[] ReadBytes(Stream stream, int length)
    {
        var array = new byte[length];
        ReadFully(stream, array, 0, length);
        return array;
    }

    /// <summary>
    ///     Read <paramref name="count" /> values into <paramref name="array" /> starting at element
    ///     <paramref name="offset" />. Returns the number of bytes read.
    /// </summary>
    [MarkerAttribute2]
    internal static int ReadArray(Stream stream, Array array, int offset, int count)
    {
        if (count == 0)
        {
            return 0;
        }

        // Byte arrays are read with a single Read call, so the result can be below count even
        // before the stream ends.
        if (array is byte[] bytes) 
                return stream.Read(bytes, offset, count);

        var num = ArrayCloner.d(array.GetType().GetElementType());
        var num2 = count * num;
        // The staging buffer never exceeds 4096 bytes. For example, 10000 bytes are copied in
        // chunks of 4096, 4096 and 1808.
        var val = Math.Min(4096, num2);
        var array2 = new byte[val];
        // From here on, positions and totals are byte positions scaled by the same factor as
        // count. They index both the array bound and the destination through Buffer.BlockCopy.
        var num3 = offset * num;
        var num4 = num3 + num2;
        if (num4 > Buffer.ByteLength(array)) 
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596825338));

        var result = 0;
        while (num3 < num4)
        {
            var chunk = Math.Min(val, num4 - num3);
            var num5 = ReadFully(stream, array2, 0, chunk);
            // At end of stream, stop and return only the bytes copied so far.
            if (num5 == 0)
            {
                break;
            }

            Buffer.BlockCopy(array2, 0, array, num3, num5);
            num3 += num5;
            result += num5;
        }

        return result;
    }

    /// <summary>
    ///     Write <paramref name="count" /> values from <paramref name="array" /> and start position
    ///     <paramref name="offset" />. Tries to allocate memory in chunks.
    /// </summary>
    [MarkerAttribute2]
    internal static void WriteArray(Stream stream, Array array, int offset, int count)
    {
        foreach (var item in ArrayCloner.d(array, offset, count, 4096))
        {
            stream.Write(item.Array, item.Offset, item.Count);
        }
    }

    [MarkerAttribute2]
    internal static int ReadFully(Stream stream, byte[] buffer, int offset, int count)
    {
        // Read may return fewer bytes than asked, so keep reading. A result below count means the
        // stream ended.
        var num = 0;
        while (num < count)
        {
            var num2 = stream.Read(buffer, offset + num, count - num);
            if (num2 == 0)
            {
                break;
            }

            num += num2;
        }

        return num;
    }

    /// <summary>Check can reader in stream.</summary>
    [MarkerAttribute2]
    internal static void RequireReadable(Stream stream)
    {
        if (!stream.CanRead)
        {
            throw new InvalidOperationException(ResourceCache.Lookup(596825313));
        }
    }

    /// <summary>Check can seek in stream.</summary>
    [MarkerAttribute2]
    internal static void RequireSeekable(Stream stream)
    {
        if (!stream.CanSeek)
        {
            throw new InvalidOperationException(ResourceCache.Lookup(596825299));
        }
    }

    /// <summary>Check can write in stream.</summary>
    [MarkerAttribute2]
    internal static void RequireWritable(Stream stream)
    {
        if (!stream.CanWrite)
        {
            throw new InvalidOperationException(ResourceCache.Lookup(596825285));
        }
    }

    /// <summary>
    ///     Read [rest of] stream in segments of no more than <paramref name="chunkSize" /> bytes.
    /// </summary>
    [MarkerAttribute2]
    internal static IEnumerable<ArraySegment<byte>> ChunkBytes(Stream stream, int chunkSize)
    {
        // The same buffer backs every segment. Copy a segment's data before asking for the next
        // one.
        var b = new byte[chunkSize];
        int num;
        while ((num = stream.Read(b, 0, chunkSize)) > 0)
        {
            yield return new ArraySegment<byte>(b, 0, num);
        }
    }

    /// <summary>Open sub-stream for compression/decompression.</summary>
    [MarkerAttribute2]
    internal static Stream OpenCompression(Stream stream, CompressionMode mode, bool leaveOpen)
    {
        // Level 9 means SmallestSize when compressing. Decompression ignores it.
        return OpenZLibStream(stream, mode, 9, leaveOpen);
    }

    [MarkerAttribute2]
    internal static Stream OpenCompressionLevel(Stream stream, int level, bool leaveOpen)
    {
        return OpenZLibStream(stream, CompressionMode.Compress, level, leaveOpen);
    }

    [MarkerAttribute2]
    private static Stream OpenZLibStream(Stream stream, CompressionMode mode, int level, bool leaveOpen)
    {
        var flag = mode == CompressionMode.Decompress;
        // Clamp to 0..9 first. Levels 0 to 6 become Optimal and 7 to 9 become SmallestSize, so 3
        // and 6 compress alike.
        level = MathHelper2.d(level, 0, 9);
        CompressionLevel compressionLevel;
        if (level <= 6)
        {
            compressionLevel = CompressionLevel.Optimal;
        }
        else
        {
            compressionLevel = CompressionLevel.SmallestSize;
        }

        if (!flag)
        {
            return new ZLibStream(stream, compressionLevel, leaveOpen);
        }

        // The level plays no part when decompressing.
        return new ZLibStream(stream, mode, leaveOpen);
    }
}
