using System;
using System.IO;
using System.IO.Compression;

internal static class CompressionHelper
{
    /// <summary>
    /// Returns true if stream is GZIP-compressed.
    /// </summary>
    public static bool CheckCompressed(Stream stream)
    {
        return StreamOps.IsGZipStream(stream, false);
    }

    public static byte[] DecompressBytesSized(byte[] data, int size, BufferMode mode)
    {
        MemoryStream stream = new MemoryStream(data);

        try
        {
            return DecompressStreamSized(stream, size, mode);
        }
        finally
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// A size of 0 uses the source length as the initial capacity; it only sizes the buffer and
    /// does not limit the output.
    /// </summary>
    public static byte[] DecompressStreamSized(Stream source, int size, BufferMode mode)
    {
        if (size == 0)
            size = (int)source.Length;

        MemoryStream result = new MemoryStream(size);
        using (Stream stm = CreateStream(mode, source, CompressionMode.Decompress))
            StreamUtil.CopyStreamTo(stm, result);

        return result.ToArray();
    }

    public static byte[] DecompressBytes(byte[] data, BufferMode mode)
    {
        MemoryStream stream = new MemoryStream(data);

        try
        {
            return DecompressStreamToBytes(stream, mode);
        }
        finally
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// This calls CompressStreamTo, so despite the name the bytes returned are the compressed
    /// source.
    /// </summary>
    public static byte[] DecompressStreamToBytes(Stream source, BufferMode mode)
    {
        MemoryStream result = new MemoryStream();

        try
        {
            CompressStreamTo(source, result, mode);
            return result.ToArray();
        }
        finally
        {
            result.Dispose();
        }
    }


    /// <summary>
    /// Zips source stream to the target stream.
    /// </summary>
    /// <returns>Size in bytes the of zipped stream.</returns>
    public static int CompressStreamTo(Stream source, Stream target, BufferMode mode)
    {
        // Position is read before the compression stream is created and after it is disposed, so
        // the returned size includes the data flushed on dispose; streams longer than int
        // overflow.
        int startPosition = (int)target.Position;

        using (Stream stm = CreateStream(mode, target, CompressionMode.Compress))
            StreamUtil.CopyStreamTo(source, stm);

        return (int)target.Position - startPosition;
    }

    public static void CompressBytesTo(byte[] data, int offset, int count, 
        Stream target, BufferMode mode)
    {
        using (Stream stm = CreateStream(mode, target, CompressionMode.Compress))
            stm.Write(data, offset, count);
    }

    /// <summary>
    /// Creates a compression stream according to the specified key and algorithm.
    /// </summary>
    /// <param name="key">A key that identifies the exact algorithm implementation to use.</param>
    /// <param name="output">Output stream to decompress or compress data.</param>
    /// <param name="mode">Specifies whether to compress or decompress the underlying stream.</param>
    private static Stream CreateStream(BufferMode key, Stream output, CompressionMode mode)
    {
        switch (key)
        {
            case BufferMode.Standard: 
                // The third argument true leaves the target stream open after the compression
                // stream is disposed, so callers can still read it.
                return new ProtectedStream(output, mode, true);
            case BufferMode.Extended: 
                return new EncodingStream(output, mode, true);
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076898970));
        }
    }
}
