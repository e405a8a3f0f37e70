/*
 * Supplies a fixed set of six child extractors. It also picks a replacement node from a chunk: an
 * element source whose element is one of four known kinds maps to a matching selector or visitor
 * node, and any other chunk keeps this node.
 */
using System.Collections.Generic;

internal sealed class HandlerFactory4 : NodeBase
{
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        // A new array and new extractor instances are built on every call, so callers never share
        // child objects.
        return new ExtractorBase[]
        {
            new SignatureDetector(),
            new FormatSignatures(),
            new TextByteValidator(),
            new MarkerCodec(),
            new CrLfDetector(),
            new ObjectMatcher()
        };
    }

    internal override NodeBase WithFilter(DataChunk3 chunk)
    {
        var source = chunk as ElementSource2;
        // A chunk that is not an element source cannot choose a replacement, so the node stays
        // unchanged.
        if (source == null)
        {
            return this;
        }

        switch (source.GetElement())
        {
            case NodeKind6.Step:
                return new SelectorStep();
            case NodeKind6.Kind:
                return new KindAwareSelector();
            case NodeKind6.Visitor:
                return new DefaultVisitorSet();
            case NodeKind6.Default:
                return new DefaultSelector();
            default:
                return this;
        }
    }
}
