/// <summary>
/// A parse node that offers three new extractors on each GetChildren call and, through WithFilter,
/// hands off to another node for two block kinds.
/// </summary>
internal sealed class StepResolver : NodeBase
{
  [global::System.Runtime.CompilerServices.SpecialName]
  internal override global::System.Collections.Generic.IEnumerable<ExtractorBase> GetChildren()
  {
    return new global::System.Collections.Generic.List<ExtractorBase>()
    {
      (ExtractorBase) new MarkerMatcher(),
      (ExtractorBase) new NumberTokenizer(),
      (ExtractorBase) new FixedRecordFactory()
    };
  }

  internal override NodeBase WithFilter(DataChunk3 chunk)
  {
    // Chunks that are not an ElementFactory2, or that carry any other block kind, keep this node.
    if (!(chunk is ElementFactory2 factory))
      return (NodeBase) this;
    switch (factory.CreateElement())
    {
      case BlockKind.blSA:
        return (NodeBase) new PrimitiveFactory2();
      case BlockKind.blSO:
        return (NodeBase) new ConditionalResolver();
      default:
        return (NodeBase) this;
    }
  }
}
