/*
 * Base for writers that encode AsnEncodable values over a stream given at construction, which
 * subclasses reach through ResolveStream.
 */
using System.IO;

internal abstract class StreamBackedWriter
{
    private Stream stream;

    public abstract void Write(AsnEncodable value);

    public abstract Stream GetStream();

    public abstract void Finish();

    protected StreamBackedWriter(Stream stream)
    {
        this.stream = stream;
    }

    protected Stream ResolveStream() => stream;
}
