/*
 * Defines three small node types. BlockFactory2 supplies a PipeFormat as its entity handler.
 * ObjectTypeResolver2 lists four extractors and narrows itself to a more specific node according
 * to the element kind. DefaultScale5 reports the fixed value 269.0.
 */
using System.Collections.Generic;

#pragma warning disable SA1649 // The file name does not match the type it contains

internal sealed class BlockFactory2 : ConditionalWriterBase
{
    internal override StyledElement CreateEntityHandler()
    {
        return new PipeFormat();
    }
}

internal sealed class ObjectTypeResolver2 : NodeBase
{
    /// <summary>
    /// Builds a new array of new extractors on each call, always in the same order.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        return new ExtractorBase[]
        {
            new FormatSignatures(),
            new MarkerCodec(),
            new CrLfDetector(),
            new ObjectMatcher()
        };
    }

    /// <summary>
    /// Any input that is not an ElementSource2, including null, leaves the resolver unchanged. Each
    /// of the three known kinds maps to its own node type, and any other kind also returns this
    /// instance.
    /// </summary>
    internal override NodeBase WithFilter(DataChunk3 obj)
    {
        var elementSource = (object)obj as ElementSource2;
        if (elementSource == null)
        {
            return this;
        }

        switch (elementSource.GetElement())
        {
            case NodeKind6.Selection:
                return new KindAwareSelector();
            case NodeKind6.Default:
                return new DefaultVisitorSet();
            case NodeKind6.Entities:
                return new EntityReaderFactory2();
            default:
                return this;
        }
    }
}

internal sealed class DefaultScale5 : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetValue()
    {
        return 269.0;
    }
}
