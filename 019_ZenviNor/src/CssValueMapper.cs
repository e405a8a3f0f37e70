/*
 * Node offering four extractors as children. When filtered with an ElementSource2 chunk, it hands
 * off to another node for PolygonZ or PointZ elements. Any other chunk or element keeps this node.
 */
using System.Collections.Generic;

internal sealed class CssValueMapper : NodeBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        return new ExtractorBase[4]
        {
            new CommandNameMatcher(),
            new MarkerCodec(),
            new CrLfDetector(),
            new ObjectMatcher()
        };
    }
    internal override NodeBase WithFilter(DataChunk3 chunk)
    {
        ElementSource2 source;
        // Chunks of any other type, including null, return this node unchanged.
        if ((source = (chunk as ElementSource2)) == null)
        {
            return this;
        }
        switch (source.GetElement())
        {
            case NodeKind6.PolygonZ:
                return new HandlerFactory4();
            case NodeKind6.PointZ:
                return new DefaultVisitorSet();
            default:
                return this;
        }
    }
}
