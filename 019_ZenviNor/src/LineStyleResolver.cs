/*
 * Offers four extractors, created anew on each GetChildren call, and narrows itself by chunk. An
 * element source of kind KindAware yields a KindAwareSelector and one of kind Default yields a
 * DefaultVisitorSet, while any other chunk leaves this node in place.
 */
using System.Collections.Generic;

internal sealed class LineStyleResolver : NodeBase
{
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        return new ExtractorBase[]
        {
            new FormatSignatures(),
            new MarkerCodec(),
            new CrLfDetector(),
            new ObjectMatcher()
        };
    }

    internal override NodeBase WithFilter(DataChunk3 chunk)
    {
        ElementSource2 source = chunk as ElementSource2;
        if (source == null)
            return this;

        NodeKind6 kind = source.GetElement();
        if (kind == NodeKind6.KindAware)
            return new KindAwareSelector();
        if (kind == NodeKind6.Default)
            return new DefaultVisitorSet();
        return this;
    }
}
