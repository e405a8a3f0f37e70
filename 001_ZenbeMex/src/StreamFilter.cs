/*
 * Filter that wraps a stream in StreamTransform, reports itself disabled, writes no attributes in
 * Configure, and takes its name from StringTable.
 */
using System.IO;

internal sealed class StreamFilter : FilterBase
{
    public StreamFilter()
    {
    }

    protected override Stream WrapStream(Stream stream)
    {
        return new StreamTransform(stream);
    }

    internal override bool IsEnabled()
    {
        return false;
    }

    internal override void Configure(AttributeWriter2 writer)
    {
    }

    internal override string GetName()
    {
        return StringTable.cgza(1247085120);
    }
}
