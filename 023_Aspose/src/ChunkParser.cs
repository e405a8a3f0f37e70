/*
 * Base for chunk parsers that validate a chunk through a big-endian reader. Check skips four bytes
 * and compares the next int with ExpectedSize. CheckLength seeks back over the length plus four
 * bytes, then compares the value from Checksum.d with a stored int.
 */
using System;

internal abstract class ChunkParser
{
    public abstract int ExpectedSize();
    public abstract ChunkData CreateReader(BigEndianReader2 reader, DecodeOptions options);

    protected abstract ChunkData CreateReaderWithLength(BigEndianReader2 reader, int length);

    public bool Check(BigEndianReader2 reader)
    {
        reader.KziFd(4, SeekMode.Current);
        return reader.ReadInt32() == ExpectedSize();
    }

    protected static bool CheckLength(BigEndianReader2 reader, int length)
    {
        reader.KziFd(-length - 4, SeekMode.Current);
        int computed = Checksum.d(((ByteSource)reader).KziFd(), length + 4);
        int stored = reader.ReadInt32();
        return (computed == stored);
    }

    protected static Exception CreateError()
    {
        throw new CacheException(ResourceStrings.GetString(-1405872913));
    }
}
