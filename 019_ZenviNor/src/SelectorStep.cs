/*
 * Selector step that offers four new extractors on each call and switches to a token type resolver
 * when filtered by a token element source.
 */
using System.Collections.Generic;

internal sealed class SelectorStep : NodeBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override IEnumerable<ExtractorBase> GetChildren()
	{
        return new ExtractorBase[]
        {
            new ColonDelimiter(),
            new MarkerCodec(),
            new CrLfDetector(),
            new ObjectMatcher()
        };
    }
    internal override NodeBase WithFilter(DataChunk3 var)
	{
        if (var is ElementSource2 rfaVar && rfaVar.GetElement() == NodeKind6.Token)
			return new TokenTypeResolver();
		return this;
	}
}
