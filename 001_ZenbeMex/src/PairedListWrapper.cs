/*
 * Wraps two optional item lists as one document handle. Each input collection is converted once at
 * construction, and the pair is exposed as a two-entry ItemList2 on request. The static factories
 * either reuse an existing wrapper or convert a source through ValueList2 before wrapping it.
 */
using System.Collections.Generic;

internal sealed partial class PairedListWrapper : DocumentHandleBase
{
    readonly ValueList2 firstList;
    readonly ValueList2 secondList;

    public PairedListWrapper(IList<IListItem> first, IList<IListItem> second)
    {
        firstList = CreateList(first);
        secondList = CreateList(second);
    }

    public PairedListWrapper(IReadOnlyCollection<IListItem> first, IReadOnlyCollection<IListItem> second)
    {
        firstList = CreateList(first);
        secondList = CreateList(second);
    }

    /// <summary>
    /// A null source gives null and an existing wrapper is returned as it is, so repeated calls
    /// never nest wrappers.
    /// </summary>
    public static PairedListWrapper FromObject(object source)
    {
        if (source == null)
        {
            return null;
        }

        if (source is PairedListWrapper wrapper)
        {
            return wrapper;
        }

        return new PairedListWrapper(ValueList2.brye(source));
    }

    public static PairedListWrapper CreateTracked(ValueSource2 source, bool flag)
    {
        return new PairedListWrapper(ValueList2.brye(source, flag));
    }

    public static PairedListWrapper CreateUntracked(ValueSource2 source, bool flag)
    {
        return new PairedListWrapper(ValueList2.bryf(source, flag));
    }

    public ValueList2 GetFirstList()
    {
        return firstList;
    }

    public ValueList2 GetSecondList()
    {
        return secondList;
    }

    public override Asn1Object GetDataHandle()
    {
        // The first list always goes to index 0 and the second to index 1, even when either of
        // them is null.
        ItemList items = new ItemList(2);
        items.acer(false, 0, firstList);
        items.acer(false, 1, secondList);
        return new ItemList2(items);
    }

    static ItemList2 CreateList(IList<IListItem> items)
    {
        // A null collection yields a null list, so either field may be null.
        if (items != null)
        {
            return ItemList2.CreateFromSequence(ItemList.acer((IEnumerable<DocumentHandleBase>)items));
        }

        return null;
    }

    static ItemList2 CreateList(IReadOnlyCollection<IListItem> items)
    {
        if (items != null)
        {
            return ItemList2.CreateFromReadOnly((IReadOnlyCollection<DocumentHandleBase>)items);
        }

        return null;
    }
}
