/*
 * Collects primary, secondary and trailing items through chained calls, then builds an encoded
 * sequence. Primaries come first, followed by the secondaries and then the trailing items, each
 * wrapped with tag 0 or 1.
 */
using System;

internal sealed partial class SequenceBuilder
{
    private readonly ItemList5 primaries = new ItemList5();
    private readonly ItemList5 secondaries = new ItemList5();
    private readonly ItemList5 trailing = new ItemList5();

    public SequenceBuilder AddPrimary(ContainerWrapper item) { primaries.Add(item); return this; }
    public SequenceBuilder AddPrimaryWithSecondary(ContainerWrapper item, ObjectPair2 secondary)
    {
        // Secondaries stay paired one-to-one with primaries, so after a plain AddPrimary call this
        // throws; for example, two primaries and one secondary.
        if (primaries.Count != secondaries.Count)
            throw new InvalidOperationException(StringTable2.Lookup(-2077926738));
        primaries.Add(item); secondaries.Add(secondary); return this;
    }
    public SequenceBuilder AddTrailing(ObjectConverter item) { trailing.Add(item); return this; }

    public ContentInfoEncoder Build()
    {
        ItemList5 items = new ItemList5(3);
        items.Add(new ValueCollection2(primaries));
        // An empty secondary or trailing list is left out entirely, so the result has one to three
        // elements.
        if (secondaries.Count != 0)
            items.Add(new CurveFactory(true, 0, new ValueCollection2(secondaries)));
        if (trailing.Count != 0)
            items.Add(new CurveFactory(true, 1, new ValueCollection2(trailing)));
        return ContentInfoEncoder.FromObject(new ValueCollection2(items));
    }
}
