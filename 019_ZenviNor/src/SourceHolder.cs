/*
 * Wraps one InputSource, built from a string or a stream or taken as given. It is fixed after
 * construction and returned by GetSource.
 */
using System.IO;

internal sealed class SourceHolder
{
    private readonly InputSource source;

    public SourceHolder(string text)
    {
        this.source = new InputSource(text);
    }

    public SourceHolder(Stream stream)
    {
        this.source = new InputSource(stream);
    }

    public SourceHolder(InputSource buffer)
    {
        this.source = buffer;
    }

    public InputSource GetSource()
    {
        return this.source;
    }
}
