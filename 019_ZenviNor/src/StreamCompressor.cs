/*
 * Compresses and decompresses byte arrays and streams, picking the codec stream by FlushMode2.
 * Standard uses WrappedStream, Encoded uses EncodingStream, and any other mode throws
 * InvalidOperationException. The array overloads wrap the data in a MemoryStream and delegate to
 * the stream overloads. CompressTo returns how far the output position advanced, measured around
 * the codec stream's lifetime.
 */
using System;
using System.IO;
using System.Threading;

internal static class StreamCompressor
{
    public static byte[] Decompress(byte[] data, int expectedSize, FlushMode2 mode)
    {
        using (MemoryStream input = new MemoryStream(data))
        {
            return Decompress(input, expectedSize, mode);
        }
    }

    public static byte[] Decompress(Stream input, int expectedSize, FlushMode2 mode)
    {
        // A zero expected size falls back to the input length, which only sets the output buffer's
        // starting capacity; the MemoryStream grows past it as needed.
        if (expectedSize == 0)
        {
            expectedSize = (int)input.Length;
        }

        MemoryStream output = new MemoryStream(expectedSize);
        // The codec stream is disposed before ToArray runs, so everything it decoded has been
        // copied into output by then.
        using (Stream decompressor = CreateStream(mode, input, CompressionMode4.Decompress))
        {
            BinaryUtil.CopyStream(decompressor, output);
        }

        return output.ToArray();
    }

    public static byte[] Compress(byte[] data, FlushMode2 mode)
    {
        using (MemoryStream input = new MemoryStream(data))
        {
            return Compress(input, mode);
        }
    }

    public static byte[] Compress(Stream input, FlushMode2 mode)
    {
        using (MemoryStream output = new MemoryStream())
        {
            CompressTo(input, output, mode);
            return output.ToArray();
        }
    }

    public static int CompressTo(Stream input, Stream output, FlushMode2 mode)
    {
        int start = (int)output.Position;
        using (Stream compressor = CreateStream(mode, output, CompressionMode4.Compress))
        {
            BinaryUtil.CopyStream(input, compressor);
        }

        // The position is read after the using block has disposed the codec stream, so bytes
        // written during disposal are included in the count.
        return (int)output.Position - start;
    }

    public static int CompressTo(byte[] data, int offset, int count, Stream output, FlushMode2 mode)
    {
        // A default CancellationToken can never be cancelled, so this overload always runs to
        // completion.
        return CompressTo(new ByteBuffer10(data), offset, count, output, mode, default(CancellationToken));
    }

    public static int CompressTo(ByteBuffer10 data, int offset, int count, Stream output, FlushMode2 mode,
        CancellationToken cancellationToken)
    {
        int start = (int)output.Position;
        // The created stream is cast to EncodingStream for the token and the buffer write, so the
        // mode has to produce that type.
        using (Stream compressor = CreateStream(mode, output, CompressionMode4.Compress))
        {
            ((EncodingStream)compressor).SetCancellationToken(cancellationToken);
            ((EncodingStream)compressor).WriteBuffer(data, offset, count);
        }

        return (int)output.Position - start;
    }

    private static Stream CreateStream(FlushMode2 mode, Stream stream, CompressionMode4 compressionMode)
    {
        switch (mode)
        {
            case FlushMode2.Standard:
                return new WrappedStream(stream, compressionMode, true);
            case FlushMode2.Encoded:
                return new EncodingStream(stream, compressionMode, true);
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-922807273));
        }
    }
}
