/*
 * Compresses and decompresses whole buffers or streams in one of the two formats named by hot. The
 * array overloads wrap the input in a MemoryStream and hand it to the stream overloads. Those pick
 * a codec through CreateStream and copy everything through it into a memory buffer or a target
 * stream.
 */
using System;
using System.IO;

internal static class CompressionUtil
{
    public static byte[] Decompress(byte[] a, int b, hot c)
    {
        MemoryStream memoryStream = new MemoryStream(a);
        byte[] result;
        try
        {
            result = CompressionUtil.Decompress(memoryStream, b, c);
        }
        finally
        {
            ((IDisposable)memoryStream).Dispose();
        }
        return result;
    }
    public static byte[] Decompress(Stream a, int b, hot c)
    {
        // b only sizes the output buffer up front. A value of 0 falls back to the input stream's
        // Length, which needs a seekable stream.
        if (b == 0)
        {
            b = (int)a.Length;
        }
        MemoryStream memoryStream = new MemoryStream(b);
        using (Stream stream = CompressionUtil.CreateStream(c, a, CompressionDirection.Decompress))
        {
            GeneralUtils.CopyStream(stream, memoryStream);
        }
        return memoryStream.ToArray();
    }
    public static byte[] Compress(byte[] a, hot b)
    {
        MemoryStream memoryStream = new MemoryStream(a);
        byte[] result;
        try
        {
            result = CompressionUtil.Compress(memoryStream, b);
        }
        finally
        {
            ((IDisposable)memoryStream).Dispose();
        }
        return result;
    }
    public static byte[] Compress(Stream a, hot b)
    {
        MemoryStream memoryStream = new MemoryStream();
        byte[] result;
        try
        {
            CompressionUtil.Compress(a, memoryStream, b);
            result = memoryStream.ToArray();
        }
        finally
        {
            ((IDisposable)memoryStream).Dispose();
        }
        return result;
    }
    public static int Compress(Stream a, Stream b, hot c)
    {
        // The output size is how far b's position advances. The position is read after the using
        // block, so bytes written while the compression stream is disposed are counted; 100 before
        // and 340 after gives 240.
        long position = b.Position;
        using (Stream stream = CompressionUtil.CreateStream(c, b, CompressionDirection.Compress))
        {
            StreamUtils.CopyStream(a, stream);
        }
        return (int)(b.Position - position);
    }
    private static Stream CreateStream(hot a, Stream b, CompressionDirection c)
    {
        switch (a)
        {
        case hot.Inflate:
            return new CompressionStream4(b, c, true);
        case hot.Deflate:
            return new CompressionStream(b, c, true);
        // Any value other than Inflate or Deflate is rejected with InvalidOperationException.
        default:
            throw new InvalidOperationException(StringTable.GetString(1522543133));
        }
    }
}
