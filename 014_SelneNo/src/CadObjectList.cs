/*
 * Keeps an ordered list of ViewportSettings together with a TableState of group codes, and can
 * produce an independent copy of both. The typed field and the base class's list refer to the same
 * List instance, so AddItems and the base class see the same elements.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed class CadObjectList : NonGenericList, ICloneable
{
    private readonly List<ViewportSettings> items;
    private TableState groupCodes;

    public CadObjectList()
        : base(new List<ViewportSettings>())
    {
        this.items = (List<ViewportSettings>)this.list;
        this.groupCodes = new TableState();
    }

    public TableState CadSymbolTableGroupCodes
    {
        get
        {
            return this.groupCodes;
        }

        set
        {
            this.groupCodes = value;
        }
    }

    public object Clone()
    {
        CadObjectList list = new CadObjectList();
        list.AddItems(this.items.ToArray());
        // The copy gets its own TableState, made by that type's Clone, so changing it later does
        // not affect this instance.
        list.groupCodes = (TableState)this.groupCodes.Clone();

        return list;
    }

    public void AddItems(ViewportSettings[] values)
    {
        this.items.AddRange(values);
    }
}
