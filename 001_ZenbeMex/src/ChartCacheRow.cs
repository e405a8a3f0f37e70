/*
 * Keeps a row's items in a list, plus a text built from its string items. Clone gives the copy its
 * own list, and Count and Text read these fields back. InsertItem pads with nulls up to a
 * non-negative index or appends otherwise, then prepends any non-empty string plus
 * ControlChar.fcqn to the text, then calls bcnb.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

internal abstract class ChartCacheRow : DataPoint
{
    #region Constructor

    protected ChartCacheRow(int id, EntryKind2 origin) : base(id, origin)
    {

    }

    #endregion

    #region Common

    internal override DataPoint Clone()
    {
        var clone = (ChartCacheRow)base.Clone();

        clone.items = new List<object>();
        foreach (var value in items)
            clone.items.Add(value);

        return clone;
    }

    internal void InsertItem(object v, int index)
    {
        if (index >= 0)
        {
            // For example, with Count 2 and index 4, three nulls are added before the item is set
            // at index 4.
            while (items.Count <= index)
                items.Add(null);
            items[index] = v;
        }
        else
        {
            items.Add(v);
        }

        var label = v as string;
        if (!string.IsNullOrEmpty(label))
            text = label + ZenbeMex.ControlChar.fcqn + text;

        this.bcnb();
    }

    internal IList<object> GetItems()
    {
        return items;
    }
    #endregion

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<object> items = new List<object>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string text;


    #region Elements
    internal override int Count()
    {
        return GetItems().Count;
    }

    internal override string Text()
    {
        return text;
    }
    #endregion
}
