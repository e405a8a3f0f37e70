/*
 * Node whose children are four fixed extractors. When filtered by a chunk whose element kind is
 * Token, it is replaced by a TokenTypeResolver, and every other chunk leaves the node unchanged.
 */
using System.Collections.Generic;

internal sealed class KindAwareSelector : NodeBase
{
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        return (new ExtractorBase[]
        {
            new Base64Padding(),
            new MarkerCodec(),
            new CrLfDetector(),
            new ObjectMatcher()
        });
    }

    internal override NodeBase WithFilter(DataChunk3 chunk)
    {
        // Chunks that are not an ElementSource2, such as non-element data, also keep this node.
        if (!(chunk is ElementSource2 source) || source.GetElement() != NodeKind6.Token)
        {
            return (this);
        }
        return (new TokenTypeResolver());
    }
}
