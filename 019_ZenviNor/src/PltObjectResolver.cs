/*
 * Resolves plot objects: it offers three child extractors in a fixed order and picks the next
 * resolver from the block kind of an ElementFactory2 context.
 */
using System.Collections.Generic;

internal sealed class PltObjectResolver : NodeBase
{
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        return new List<ExtractorBase>()
        {
            new NumberTokenizer(),
            new LetterCodeTable(),
            new FixedRecordFactory()
        };
    }

    internal override NodeBase WithFilter(DataChunk3 context)
    {
        var optionalContext = context as ElementFactory2;
        if (optionalContext == null)
        {
            return this;
        }

        // Only Conditional gets a ConditionalResolver. Step, Loop, Sequence and any other kind get
        // a new StepResolver, and a context of another type keeps this resolver.
        switch (optionalContext.CreateElement())
        {
            case BlockKind.Conditional:
                return new ConditionalResolver();

            case BlockKind.Loop:
            case BlockKind.Sequence:
            default:
                return new StepResolver();

            case BlockKind.Step:
                return new StepResolver();
        }
    }
}
