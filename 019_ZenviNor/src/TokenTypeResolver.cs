/*
 * Drives token resolution: GetChildren builds six new extractors in a fixed order on every call,
 * and WithFilter picks the next resolver from a chunk's element kind.
 */
using System.Collections.Generic;

internal sealed class TokenTypeResolver : NodeBase
{
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        return new ExtractorBase[]
        {
            new NumberTokenFactory(),
            new NumericTokenParser(),
            new StringDelimiterFilter(),
            new MarkerCodec(),
            new CrLfDetector(),
            new ObjectMatcher()
        };
    }

    internal override NodeBase WithFilter(DataChunk3 chunk)
    {
        var source = chunk as ElementSource2;

        // A chunk that is not an ElementSource2, or is null, keeps this resolver, as do kinds
        // other than LineStyle, LineType and Element.
        if (source == null)
        {
            return this;
        }

        var kind = source.GetElement();

        switch (kind)
        {
            case NodeKind6.LineStyle:
            case NodeKind6.LineType:
                return new LineStyleResolver();
            case NodeKind6.Element:
                return new ElementResolver();
            default:
                return this;
        }
    }
}
