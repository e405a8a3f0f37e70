/*
 * Wraps a list of expression pairs built from an arbitrary value, a value source or a tagged
 * source, and turns them into an item list on request through GetDataHandle.
 */
using System.Collections.Generic;

internal sealed class BoxedValueCollection : DocumentHandleBase
{
    private BoxedValueCollection(ValueList2 values)
    {
        mItems = new List<ExpressionPair>(values.Count);
        // The foreach casts each element to DocumentHandleBase, so an element of any other type
        // throws InvalidCastException.
        foreach (DocumentHandleBase value in values)
            mItems.Add(ExpressionPair.From(value));
    }

    public BoxedValueCollection(IList<ExpressionPair> items)
    {
        // Copies the caller's list, so later changes to it do not reach this collection.
        mItems = new List<ExpressionPair>(items);
    }

    public static BoxedValueCollection FromObject(object value)
    {
        if (value == null)
            return null;

        // An existing collection is returned as it is, not copied.
        BoxedValueCollection collection = value as BoxedValueCollection;
        if (collection != null)
            return collection;

        return new BoxedValueCollection(ValueList2.Create(value));
    }

    public static BoxedValueCollection FromSource(ValueSource2 source, bool explicitly)
    {
        return new BoxedValueCollection(ValueList2.Create(source, explicitly));
    }

    public static BoxedValueCollection FromOther(ValueSource2 source, bool explicitly)
    {
        return new BoxedValueCollection(ValueList2.CreateFromTagged(source, explicitly));
    }

    public override Asn1Object GetDataHandle()
    {
        DocumentHandleBase[] handles = mItems.ToArray();
        return ItemList2.CreateUnchecked(handles);
    }

    private readonly List<ExpressionPair> mItems;
}
