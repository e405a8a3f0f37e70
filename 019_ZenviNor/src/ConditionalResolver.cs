/*
 * Node that lists two fixed extractors as its children and, when filtered by an ElementFactory2,
 * swaps itself for a different resolver.
 */
using System.Collections.Generic;

internal class ConditionalResolver : NodeBase
{
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        return new List<ExtractorBase> { new LetterCodeTable(), new FixedRecordFactory() };
    }

    internal override NodeBase WithFilter(DataChunk3 mode)
    {
        ElementFactory2 element = mode as ElementFactory2;
        if (element == null)
        {
            return this;
        }

        PayloadBlock payload = element as PayloadBlock;
        // Only a PayloadBlock whose GetIgnoreErrors returns true selects PltObjectResolver. Any
        // other ElementFactory2 gets StepResolver.
        if (payload != null && payload.GetIgnoreErrors())
        {
            return new PltObjectResolver();
        }

        return new StepResolver();
    }
}
