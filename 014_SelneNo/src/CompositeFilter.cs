/*
 * Matches a document when the kind reported by its style source is one of the kinds passed to the
 * constructor.
 */
using System.Collections.Generic;

internal sealed class CompositeFilter : FilterBase
{
    private readonly List<EnumKindA> kinds;

    public CompositeFilter(params EnumKindA[] values) 
    {
        kinds = new List<EnumKindA>(values);
    }

    public override bool IsMatch(IDocumentStore document)
    {
        StyleSource source = StyleSource.FromDocument(document);
        return kinds.Contains(source.GetKind());
    }
}
