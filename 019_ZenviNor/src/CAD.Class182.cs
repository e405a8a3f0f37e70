/// <summary>
/// Maps entities to the resolver node that handles them, and supplies a fixed set of extractors as
/// its children.
/// </summary>
internal sealed class EntityTypeMapper : NodeBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override System.Collections.Generic.IEnumerable<ExtractorBase> GetChildren() {
        // A new list is built on each call, always with these four extractors in this order.
        return new System.Collections.Generic.List<ExtractorBase>() {
            new ByteCodeResolver(),
            new NumberTokenizer(),
            new LetterCodeTable(),
            new FixedRecordFactory()
        };
    }

    /// <summary>
    /// Entities that are not ElementFactory2 keep this mapper. Radial dimensions go to
    /// PltObjectResolver and diametric ones to ConditionalResolver, while every other kind, angular
    /// ones included, gets a new StepResolver.
    /// </summary>
    internal override NodeBase WithFilter(DataChunk3 entity) {
        if (entity is ElementFactory2 dimension) {
            switch (dimension.CreateElement()) {
                case BlockKind.DimensionRadial:
                    return new PltObjectResolver();
                case BlockKind.DimensionDiametric:
                    return new ConditionalResolver();
                case BlockKind.DimensionAngular:
                    return new StepResolver();
                case BlockKind.DimensionAngularThreePoint:
                    return new StepResolver();
                default:
                    return new StepResolver();
            }
        }

        return this;
    }
}
