/*
 * Chunk that records a byte array, an int offset, a stream and a long position through plain
 * accessors. Its GetBytes override always throws NotSupportedException, so callers must not ask
 * this chunk for its bytes directly.
 */
using System;
using System.IO;

internal sealed class StreamBlockData : Chunk
{
    private byte[] data;
    private int offset;
    private long position;
    private Stream stream;

    public void SetData(byte[] value)
    {
        data = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public long GetPosition()
    {
        return position;
    }

    public void SetPosition(long value)
    {
        position = value;
    }

    public Stream GetStream()
    {
        return stream;
    }

    public void SetStream(Stream value)
    {
        stream = value;
    }

    protected override byte[] GetBytes()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-923676551));
    }
}
