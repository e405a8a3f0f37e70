/*
 * Pairs two settings lists, returned by GetFirst and GetSecond, and turns them into a two-entry
 * compound for encoding. Each list constructor copies its input into a ValueCollection2 and keeps
 * null as null, so either side can be absent and then appears as a null entry in the compound. The
 * static factories build an ArgumentList from an arbitrary object or from a SourceStream and pass
 * it to the single-argument constructor.
 */
using System.Collections.Generic;

internal sealed partial class CollectionPair : NodeBase2
{
    private readonly ArgumentList printSettings;
    private readonly ArgumentList verticalAxisSettings;

    public CollectionPair(IList<Item> printSettings, IList<Item> verticalAxisSettings)
    {
        this.printSettings = ToValueCollection(printSettings);
        this.verticalAxisSettings = ToValueCollection(verticalAxisSettings);
    }

    public CollectionPair(IReadOnlyCollection<Item> printSettings, IReadOnlyCollection<Item> verticalAxisSettings)
    {
        this.printSettings = ToValueCollection(printSettings);
        this.verticalAxisSettings = ToValueCollection(verticalAxisSettings);
    }

    /// <summary>
    /// Returns null for null, and returns the same instance when obj already is a CollectionPair,
    /// so wrapping never nests one pair inside another.
    /// </summary>
    public static CollectionPair WrapObject(object obj)
    {
        if (obj == null)
            return null;
        CollectionPair printSettings = obj as CollectionPair;
        if (printSettings != null)
            return printSettings;
        return new CollectionPair(ArgumentList.Create(obj));
    }

    public static CollectionPair CreateFromSource(SourceStream chartParserContext, bool writeTypeInfo)
    {
        return new CollectionPair(ArgumentList.Create(chartParserContext, writeTypeInfo));
    }

    public static CollectionPair CreateFromSourceAlt(SourceStream chartParserContext, bool writeTypeInfo)
    {
        return new CollectionPair(ArgumentList.CreateAlternate(chartParserContext, writeTypeInfo));
    }

    public ArgumentList GetFirst()
    {
        return printSettings;
    }

    public ArgumentList GetSecond()
    {
        return verticalAxisSettings;
    }

    public override AsnObject ToCompound()
    {
        ItemList5 items = new ItemList5(2);

        // Slot 0 holds the print settings and slot 1 the vertical axis settings, matching the
        // order of GetFirst and GetSecond.
        items.SetItem(false, 0, printSettings);
        items.SetItem(false, 1, verticalAxisSettings);

        return new ValueCollection2(items);
    }

    private static ValueCollection2 ToValueCollection(IList<Item> list)
    {
        // The cast to IEnumerable<NodeBase2> relies on interface covariance, so the items pass as
        // they are and are gathered into a new ItemList5.
        if (list != null)
            return ValueCollection2.FromSequence(ItemList5.FromItems((IEnumerable<NodeBase2>)list));
        return null;
    }

    private static ValueCollection2 ToValueCollection(IReadOnlyCollection<Item> list)
    {
        // Hands the read-only collection over through a covariant cast instead of building an
        // ItemList5 first.
        if (list != null)
            return ValueCollection2.FromCollection((IReadOnlyCollection<NodeBase2>)list);
        return null;
    }
}
