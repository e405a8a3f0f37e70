/*
 * Node that offers two fixed child extractors and, for an ElementSource2 chunk, swaps itself for a
 * node chosen by the chunk's element kind.
 */
using System.Collections.Generic;

internal sealed class ElementResolver : NodeBase
{
  internal override IEnumerable<ExtractorBase> GetChildren()
  {
    return new ExtractorBase[2]
    {
      new SpanRule(),
      new ObjectMatcher()
    };
  }

  internal override NodeBase WithFilter(DataChunk3 chunk)
  {
    ElementSource2 source = chunk as ElementSource2;
    if (source != null)
    {
      // Kinds other than smp2, smp3 and smp4, other chunk types, or null, return this node.
      switch (source.GetElement())
      {
        case NodeKind6.smp2:
          return new KindAwareSelector();
        case NodeKind6.smp3:
          return new DefaultVisitorSet();
        case NodeKind6.smp4:
          return new EntityReaderFactory2();
      }
    }
    return this;
  }
}
