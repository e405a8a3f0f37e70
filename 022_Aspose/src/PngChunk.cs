/*
 * Base for PNG chunk readers: subclasses give the chunk type and parse the body. LoadChunk reads
 * the length, skips the type, checks bounds, calls ReadChunk, then moves to the chunk end and
 * either verifies or skips the 4-byte CRC. Strict mode turns truncation or a bad CRC in critical
 * chunks into exceptions; otherwise such chunks yield null.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.ImageLoadOptions;

internal abstract class PngChunk
{
    protected PngChunk()
    {
    }

    public abstract ChunkKind GetChunkType();

    protected abstract ChunkBase ReadChunk(BigEndianStream stream, int length);

    /// <summary>
    /// IHDR, IDAT, PLTE and IEND count as critical.
    /// </summary>
    public bool IsCriticalChunk()
    {
        return GetChunkType() == ChunkKind.IHDR || GetChunkType() == ChunkKind.IDAT || GetChunkType() == ChunkKind.PLTE || GetChunkType() == ChunkKind.IEND;
    }

    public bool MatchesChunkType(BigEndianStream stream)
    {
        // Skips the 4-byte length and leaves the stream after the type field, so callers must
        // rewind before LoadChunk.
        stream.Seek(4L, SeekOrigin.Current);
        int type = stream.ReadInt32();
        return type == (int)GetChunkType();
    }

    public ChunkBase LoadChunk(BigEndianStream stream, LoadOptions options)
    {
        bool strict = false;
        if (options != null)
        {
            strict = options.DataRecoveryMode == DataRecoveryMode.Disabled || (options is PngLoadOptions ? ((PngLoadOptions)options).StrictMode : false);
        }

        int length = stream.ReadInt32();
        stream.Seek(4L, SeekOrigin.Current);
        long end = stream.Position + length;
        // A body reaching the stream end throws only for critical chunks in strict mode; otherwise
        // 4 bytes are skipped and null is returned.
        if (end >= stream.Length)
        {
            if (IsCriticalChunk())
            {
                if (strict)
                {
                    throw new ImageLoadException(StringTable.DecodeString(2109618376));
                }
            }

            stream.Seek(4L, SeekOrigin.Current);
            return null;
        }

        ChunkBase chunk = ReadChunk(stream, length);
        // Jumps to the body end however much ReadChunk consumed.
        stream.Position = end;
        if (stream.Position + 4L > stream.Length)
        {
            if (strict)
            {
                throw new ImageLoadException(StringTable.DecodeString(2109618376));
            }

            return chunk;
        }

        if (strict)
        {
            if (!VerifyChecksum(stream, length))
            {
                if (IsCriticalChunk())
                {
                    throw new ImageLoadException(string.Format(StringTable.DecodeString(2109618405), GetChunkType()));
                }

                // A bad CRC on a non-critical chunk drops it instead of throwing.
                return null;
            }
        }
        else
        {
            stream.Seek(4L, SeekOrigin.Current);
        }

        return chunk;
    }

    private bool VerifyChecksum(BigEndianStream stream, int length)
    {
        // Rewinds over the type and data so the checksum covers the same bytes as a PNG CRC, and
        // reading the stored value leaves the stream after the chunk.
        stream.Seek(-length - 4, SeekOrigin.Current);
        int computed = ByteCounter.Calculate(stream.Stream, length + 4);
        int stored = stream.ReadInt32();
        return computed == stored;
    }
}
