/// <summary>
/// Supplies five child extractors, and picks a follow-up resolver from the block kind of a chunk.
/// </summary>
internal sealed class PrimitiveFactory2 : NodeBase {
    internal override System.Collections.Generic.IEnumerable<ExtractorBase> GetChildren() {
        // A new list and new extractor instances are created on each call.
        return new System.Collections.Generic.List<ExtractorBase> {
            new CommandMap(),
            new ByteCodeResolver(),
            new NumberTokenizer(),
            new LetterCodeTable(),
            new FixedRecordFactory()
        };
    }

    internal override NodeBase WithFilter(DataChunk3 chunk) {
        // A chunk that is not an ElementFactory2 keeps this node as the result. Otherwise
        // Sequence, Step, Repeat and any unlisted kind map to a new StepResolver, while Entity,
        // PlotObject and Conditional each get their own resolver.
        ElementFactory2 factory = chunk as ElementFactory2;
        if (factory == null) {
            return this;
        }
        switch (factory.CreateElement()) {
            default:
            case BlockKind.Sequence: return new StepResolver();
            case BlockKind.Entity: return new EntityTypeMapper();
            case BlockKind.PlotObject: return new PltObjectResolver();
            case BlockKind.Conditional: return new ConditionalResolver();
            case BlockKind.Step: return new StepResolver();
            case BlockKind.Repeat: return new StepResolver();
        }
    }
}
