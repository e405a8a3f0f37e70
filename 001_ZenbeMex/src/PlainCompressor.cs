/*
 * A Compressor that leaves data untouched: Transform returns the same stream, IsDirty is false,
 * both writer hooks do nothing and Label is null.
 */
using System.IO;

internal sealed class PlainCompressor : Compressor
{
    public PlainCompressor()
    {
    }

    protected override System.IO.Stream Transform(System.IO.Stream stream)
    {
        return stream;
    }

    internal override bool IsDirty()
    {
        return false;
    }

    internal override void Visit(IBinaryWriter stream)
    {
    }

    internal override void Process(IBinaryWriter writer)
    {
    }

    internal override string Label()
    {
        return null;
    }
}
