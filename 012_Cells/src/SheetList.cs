/*
 * Holds ColumnBuilder entries, each tagged with a kind from bcmq(), and answers lookups for the
 * kind selected in header.aizs. GetKind reads that mode, or 3 when header.aizs is null; GetItems,
 * Update, GetText and SetText act on entries of that kind. Searches run from the end of the list,
 * so the lookups that return a single entry return the last match.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class SheetList : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private HeaderInfo header;

    public SheetList(HeaderInfo header)
    {
        this.header = header;
    }

    /// <summary>
    /// Returns the last entry whose kind matches, or null when none does.
    /// </summary>
    internal ColumnBuilder FindByKind(int kind)
    {
        for (int index = base.Count - 1; index > -1; index--)
        {
            ColumnBuilder item = (ColumnBuilder)base.InnerList[index];
            if (item.bcmq() == kind)
            {
                return item;
            }
        }
        return null;
    }

    internal byte GetKind()
    {
        byte result;
        if (header.aizs == null)
        {
            result = 3;
        }
        else
        {
            int mode = header.aizs.GetMode();
            result = (byte)mode;
        }
        return result;
    }

    /// <summary>
    /// Does nothing when header.aizs is null, so GetKind then keeps returning 3.
    /// </summary>
    internal void SetKind(byte kind)
    {
        if (header.aizs != null)
        {
            header.aizs.SetMode(kind);
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ColumnBuilder this[int index]
    {
        get
        {
            return (ColumnBuilder)base.InnerList[index];
        }
        set
        {
            base.InnerList[index] = value;
        }
    }

    public int Add(ColumnBuilder item)
    {
        return base.InnerList.Add(item);
    }

    public ArrayList GetItems()
    {
        byte kind = GetKind();
        for (int index = base.Count - 1; index > -1; index--)
        {
            ColumnBuilder item = (ColumnBuilder)base.InnerList[index];
            if (item.bcmq() == kind)
            {
                return item.bcmr();
            }
        }
        return null;
    }

    /// <summary>
    /// Passes the values to every entry of the current kind, not only the last one.
    /// </summary>
    internal void Update(int first, int second, int third, int fourth, bool flag)
    {
        byte kind = GetKind();
        for (int index = base.Count - 1; index > -1; index--)
        {
            ColumnBuilder item = (ColumnBuilder)base.InnerList[index];
            if (item.bcmq() == kind)
            {
                item.bcmq(first, second, third, fourth, flag);
            }
        }
    }

    /// <summary>
    /// Returns "A1" when the list is empty or no entry has the current kind; otherwise it formats
    /// the last matching entry's two values through DateConverter3.bbyy.
    /// </summary>
    internal string GetText()
    {
        string result;
        if (base.Count < 1)
        {
            result = "A1";
        }
        else
        {
            byte kind = GetKind();
            for (int index = base.Count - 1; index > -1; index--)
            {
                ColumnBuilder item = (ColumnBuilder)base.InnerList[index];
                if (item.bcmq() == kind)
                {
                    result = DateConverter3.bbyy(item.bcms(), item.bcmt());
                    return result;
                }
            }
            result = "A1";
        }
        return result;
    }

    /// <summary>
    /// Parses text into row and column, then appends a new entry when none has the current kind;
    /// otherwise each matching entry is replaced by a fresh ColumnBuilder holding those values, not
    /// changed in place.
    /// </summary>
    internal void SetText(string text)
    {
        int row;
        int column;
        DateConverter3.bbyy(text, out row, out column);
        byte kind = GetKind();
        if (FindByKind(kind) == null)
        {
            ColumnBuilder item = new ColumnBuilder(kind);
            item.bcmq(row, column);
            base.InnerList.Add(item);
            return;
        }
        for (int index = base.Count - 1; index > -1; index--)
        {
            ColumnBuilder existing = (ColumnBuilder)base.InnerList[index];
            if (existing.bcmq() == kind)
            {
                existing = new ColumnBuilder(kind);
                existing.bcmq(row, column);
                base.InnerList[index] = existing;
            }
        }
    }
}
