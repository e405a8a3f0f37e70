/*
 * Compresses and decompresses byte arrays and streams through a wrapper stream chosen by the
 * CompressionMode2 value, copying the whole input with StreamUtils.CopyStream. The two
 * count-returning compress methods report how many bytes reached the output by comparing its
 * position before and after the wrapper is disposed.
 */
using System;
using System.IO;

[MetadataAttribute("Platform abstraction for the ZIP library. Manual porting by design.")]
internal static class ZipCompression
{
    public static byte[] DecompressBytes(byte[] data, int expectedLength, CompressionMode2 mode)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            return DecompressStream(stream, expectedLength, mode);
        }
    }

    public static byte[] DecompressStream(Stream input, int expectedLength, CompressionMode2 mode)
    {
        // An expected length of 0 means the input's own length is used. The value only presizes
        // the buffer and does not cap the result.
        if (expectedLength == 0)
        {
            // Reading Length requires a seekable input. Stream.Length throws NotSupportedException
            // on streams that cannot seek.
            expectedLength = (int)input.Length;
        }

        MemoryStream memoryStream = new MemoryStream(expectedLength);
        using (Stream source = CreateStream(mode, input, ZipOperation.Decompress))
        {
            StreamUtils.CopyStream(source, memoryStream);
        }

        return memoryStream.ToArray();
    }

    public static byte[] CompressBytes(byte[] data, CompressionMode2 mode)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            return CompressStream(stream, mode);
        }
    }

    public static byte[] CompressStream(Stream input, CompressionMode2 mode)
    {
        using MemoryStream memoryStream = new MemoryStream();
        CopyCompressed(input, memoryStream, mode);
        return memoryStream.ToArray();
    }

    public static int CopyCompressed(Stream input, Stream output, CompressionMode2 mode)
    {
        int position = (int)output.Position;
        using (Stream dest = CreateStream(mode, output, ZipOperation.Compress))
        {
            StreamUtils.CopyStream(input, dest);
        }

        // The count is taken after the wrapper is disposed, so bytes it writes on disposal are
        // included. For example, an output at position 100 before and 160 after gives 60.
        return (int)output.Position - position;
    }

    public static int WriteCompressed(byte[] buffer, int offset, int count, Stream output, CompressionMode2 mode)
    {
        int position = (int)output.Position;
        using (Stream stream = CreateStream(mode, output, ZipOperation.Compress))
        {
            stream.Write(buffer, offset, count);
        }

        return (int)output.Position - position;
    }

    /// <summary>
    /// Deflate and Stored each map to their own wrapper class, with the same operation passed
    /// through. Any other mode throws.
    /// </summary>
    private static Stream CreateStream(CompressionMode2 mode, Stream baseStream, ZipOperation operation)
    {
        if (mode == CompressionMode2.Deflate)
        {
            return new DeflateWriterStream(baseStream, operation, true);
        }

        if (mode == CompressionMode2.Stored)
        {
            return new DeflateReaderStream(baseStream, operation, true);
        }

        throw new InvalidOperationException("Unknown compression method specified.");
    }
}
