/*
 * Supplies three extractors as children, and swaps itself for an ObjectTypeResolver2 when filtered
 * by an ElementSource2 whose element is Extended.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class EntityReaderFactory2 : NodeBase
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        // New extractors are built on every call, so callers never share instances.
        return new ExtractorBase[] { new SpanRule(), new StringDelimiterFilter(), new ObjectMatcher() };
    }

    internal override NodeBase WithFilter(DataChunk3 version)
    {
        var r = version as ElementSource2;
        if (r == null)
        {
            return this;
        }

        if (r.GetElement() == NodeKind6.Extended)
        {
            return new ObjectTypeResolver2();
        }

        return this;
    }
}
