/*
 * Serves an in-memory byte array as a stream source. A null array counts as having no data and a
 * size of zero.
 */
using System.IO;

internal sealed class ByteArrayStreamSource2 : StreamSourceBase2
{
    private readonly byte[] data;

    public ByteArrayStreamSource2(byte[] data)
    {
        this.data = data;
    }

    public byte[] GetData()
    {
        return data;
    }

    public override Stream OpenStream()
    {
        // Each call wraps the same array in a new MemoryStream, so callers get independent
        // positions over shared bytes.
        return new MemoryStream(GetData());
    }

    public override int GetBufferSize()
    {
        if (!HasData())
        {
            return 0;
        }

        return GetData().Length;
    }

    public override bool HasData()
    {
        return GetData() != null;
    }
}
