/*
 * Holds a Stream set from outside and passes itself to handlers, which call back through Accepts
 * or Visit; IsReady always reports false.
 */
using System.IO;

internal sealed class StreamContent : IStreamWriter2
{
    private Stream stream;

    public bool IsReady()
    {
        return false;
    }

    public Stream GetStream()
    {
        return stream;
    }

    public void SetStream(Stream v)
    {
        stream = v;
    }

    public void Write(IFilterable handler)
    {
        handler.Accepts(this);
    }

    public void Write(ByteChunk handler)
    {
        handler.Visit(this);
    }
}
