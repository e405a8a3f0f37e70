/*
 * List of CadEntityRecord5 entries with a CadBlockRecord state. items is the base class's own
 * list, so additions here change what the base exposes.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal sealed class ItemList5 : NonGenericList, ICloneable
{
    private readonly List<CadEntityRecord5> items;

    private CadBlockRecord transformState;

    public ItemList5() : base(new List<CadEntityRecord5>())
    {
        items = (List<CadEntityRecord5>)list;
        transformState = new CadBlockRecord();
    }

    public CadBlockRecord GetTransformState()
    {
        return transformState;
    }

    public void SetTransformState(CadBlockRecord state)
    {
        transformState = state;
    }

    public object Clone()
    {
        // The copy gets its own list and a cloned state but shares the record objects.
        ItemList5 copy = new ItemList5();
        copy.AddItems(items.ToArray());
        copy.transformState = (CadBlockRecord)transformState.Clone();
        return copy;
    }

    public void AddItems(CadEntityRecord5[] newItems)
    {
        items.AddRange(newItems);
    }
}
