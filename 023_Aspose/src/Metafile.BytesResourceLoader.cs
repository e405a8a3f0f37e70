/*
 * Serves a byte array held in memory: c wraps it in a new MemoryStream on each call, b reports its
 * length, and a tells whether an array was supplied.
 */
using System.IO;

internal sealed class StreamSource : BaseMarker
{
    private readonly byte[] data;

    public StreamSource(byte[] value)
    {
        data = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    public override Stream c()
    {
        return new MemoryStream(GetData());
    }

    public override int b()
    {
        if (!Py())
        {
            return 0;
        }

        return GetData().Length;
    }

    public override bool a()
    {
        return GetData() != null;
    }
}
