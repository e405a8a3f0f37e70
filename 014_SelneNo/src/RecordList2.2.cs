/*
 * Clone returns a new list holding the same item references, so the items themselves are shared.
 */
using System;
using System.Collections.Generic;

internal sealed class RecordList2 : List<TypedItemList>, ICloneable
{
    public object Clone()
    {
        RecordList2 list = new RecordList2();
        foreach (TypedItemList item in this)
        {
            list.Add(item);
        }
        return list;
    }
}
