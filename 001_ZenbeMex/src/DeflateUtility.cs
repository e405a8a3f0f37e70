/*
 * Compresses and decompresses through one of two stream wrappers chosen by CompressionMode2,
 * moving data across with StreamHelper2.CopyStream. The byte-array entry points wrap their arrays
 * in MemoryStreams and dispose them afterwards. The stream methods open the wrapper, copy through
 * it and close it before they read any result. Modes other than Zip and BZip2 fail with
 * InvalidOperationException.
 */
using System;
using System.IO;

internal static class DeflateUtility
{
    public static bool IsCompressed(Stream stream)
    {
        return ArchiveEngine.IsArchive(stream, false);
    }

    public static byte[] DecompressBytes(byte[] data, int expectedLength, CompressionMode2 mode)
    {
        MemoryStream memoryStream = new MemoryStream(data);
        try
        {
            return DecompressStream(memoryStream, expectedLength, mode);
        }
        finally
        {
            ((IDisposable)memoryStream).Dispose();
        }
    }

    public static byte[] DecompressStream(Stream input, int expectedLength, CompressionMode2 mode)
    {
        // Zero means the length is unknown, so the input's own length is used instead; this only
        // sets the output buffer's starting capacity, and the buffer grows as needed.
        if (expectedLength == 0)
        {
            expectedLength = (int)input.Length;
        }
        MemoryStream memoryStream = new MemoryStream(expectedLength);
        // The using block closes the decompressing stream before the buffer is turned into an
        // array.
        using (Stream decompressor = CreateStream(mode, input, CompressionDirection.Decompress))
        {
            StreamHelper2.CopyStream(decompressor, memoryStream);
        }
        return memoryStream.ToArray();
    }

    public static byte[] CompressBytes(byte[] data, CompressionMode2 mode)
    {
        MemoryStream memoryStream = new MemoryStream(data);
        try
        {
            return CompressStream(memoryStream, mode);
        }
        finally
        {
            ((IDisposable)memoryStream).Dispose();
        }
    }

    public static byte[] CompressStream(Stream input, CompressionMode2 mode)
    {
        MemoryStream memoryStream = new MemoryStream();
        try
        {
            CompressTo(input, memoryStream, mode);
            return memoryStream.ToArray();
        }
        finally
        {
            ((IDisposable)memoryStream).Dispose();
        }
    }

    public static int CompressTo(Stream input, Stream output, CompressionMode2 mode)
    {
        // Records the start position so that only the bytes written by this call are counted; the
        // output must support Position.
        int position = (int)output.Position;
        using (Stream compressor = CreateStream(mode, output, CompressionDirection.Compress))
        {
            StreamHelper2.CopyStream(input, compressor);
        }
        // Example: output at position 100 before and 340 after gives 240 compressed bytes.
        return (int)output.Position - position;
    }

    public static void CompressInto(byte[] data, int offset, int count, Stream output, CompressionMode2 mode)
    {
        using Stream stream = CreateStream(mode, output, CompressionDirection.Compress);
        stream.Write(data, offset, count);
    }

    private static Stream CreateStream(CompressionMode2 mode, Stream stream, CompressionDirection direction)
    {
        return mode switch
        {
            CompressionMode2.Zip => new CompressionStreamWrapper(stream, direction, true),
            CompressionMode2.BZip2 => new WrappedStream(stream, direction, true),
            _ => throw new InvalidOperationException(StringTable.GetString(1247030150)),
        };
    }
}
