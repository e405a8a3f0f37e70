/*
 * Builds two parse-rule objects. KnownValueSet configures its base selector with a looked-up name,
 * a true flag, Variant13 as its own kind and a combined array of sixteen value kinds.
 * NodeCollection4 wraps an ArgumentList built from a params array, a sequence, a read-only
 * collection, an arbitrary object or a source stream, and AsNodeList returns that list itself.
 */
using System;
using System.Collections.Generic;

internal sealed class KnownValueSet : FilteredSelector
{
    internal KnownValueSet() : base(StringTable2.Lookup(-2076429561), true, ValueKind3.Variant13, ArrayHelper3.CombineRuleArray(new ValueKind3[] { ValueKind3.Variant13, ValueKind3.Variant14, ValueKind3.Variant15, ValueKind3.Variant1, ValueKind3.Variant2, ValueKind3.Variant5, ValueKind3.Variant6, ValueKind3.Variant7, ValueKind3.Variant8, ValueKind3.Variant9, ValueKind3.Variant10, ValueKind3.Variant11, ValueKind3.Variant12, ValueKind3.Variant3, ValueKind3.Variant4, ValueKind3.Base }))
    {
    }
}

internal sealed partial class NodeCollection4 : NodeBase2
{
    private readonly ArgumentList _items;

    public NodeCollection4(params NodeItem[] items)
    {
        // Array covariance lets the NodeItem array serve as NodeBase2[] without a copy.
        NodeBase2[] nodes = items;
        _items = ValueCollection2.FromDescriptors(nodes);
    }

    public NodeCollection4(IEnumerable<NodeItem> items)
    {
        if (items == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077922802));

        _items = ValueCollection2.FromSequence(ItemList5.FromEnumerable(items));
    }

    public NodeCollection4(IReadOnlyCollection<NodeItem> items)
    {
        if (items == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077922757));

        _items = ValueCollection2.FromCollection(items);
    }

    public static NodeCollection4 FromObject(object value)
    {
        // Null gives null, and an existing NodeCollection4 is returned unchanged rather than
        // wrapped again.
        if (value == null)
            return null;

        NodeCollection4 collection = value as NodeCollection4;
        if (collection != null)
            return collection;

        return new NodeCollection4(ArgumentList.FromObject(value));
    }

    public static NodeCollection4 FromSource(SourceStream source, bool isExplicit)
    {
        // isExplicit is passed through unchanged; FromAlternateSource differs only in reading
        // through ArgumentList.ReadFromStream.
        return new NodeCollection4(ArgumentList.FromStream(source, isExplicit));
    }

    public static NodeCollection4 FromAlternateSource(SourceStream source, bool isExplicit)
    {
        return new NodeCollection4(ArgumentList.ReadFromStream(source, isExplicit));
    }

    public override AsnObject AsNodeList()
    {
        return _items;
    }
}
