/*
 * An ordered list of NavigationItem objects owned by a ColumnInfo5. It supports lookup by index,
 * by value text and by reference, counts of open and locked items, and reordering. Items are held
 * in an untyped ArrayList and cast when read. The two move methods read the owner's selected item
 * before the order changes and write back that item's new index afterwards, so the selection
 * follows the item rather than its old position.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class PivotItemCollection : IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never), Tracked]
    internal ColumnInfo5 owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ArrayList items;

    internal PivotItemCollection(ColumnInfo5 owner)
    {
        this.owner = owner;
        this.items = new ArrayList();
    }

    internal int AddItem(NavigationItem item)
    {
        this.items.Add(item);
        // Returns the new item's index, which is always the last position.
        return (this.GetCount() - 1);
    }

    [ItemName("PivotItem")]
    public IEnumerator GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NavigationItem this[int index]
    {
        get
        {
            return (NavigationItem) this.items[index];
        }
    }

    public NavigationItem FindItem(string name)
    {
        for (int i = 0; i < this.GetCount(); i++)
        {
            object obj2 = this[i].GetValue();
            // An item with a null value is matched against a name from the owner's chain instead,
            // and a null name matches the first such item.
            if (obj2 == null)
            {
                string str = this.owner.brtq.cbmi.amoi().apni().bsns().aueo();
                if ((name == null) || str.Equals(name))
                {
                    return this[i];
                }
            }
            else if (obj2.ToString().Equals(name))
            {
                return this[i];
            }
        }
        return null;
    }

    public int GetCount()
    {
        return this.items.Count;
    }

    internal void RemoveItemAt(int index)
    {
        this.items.RemoveAt(index);
    }

    internal void ClearItems()
    {
        this.items.Clear();
    }

    /// <summary>
    /// Counts the items whose IsOpen is true.
    /// </summary>
    internal int CountVisible()
    {
        int num = 0;
        foreach (object obj2 in this.items)
        {
            if (((NavigationItem) obj2).IsOpen())
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Counts the items whose IsLocked is true.
    /// </summary>
    internal int CountChecked()
    {
        int num = 0;
        foreach (object obj2 in this.items)
        {
            if (((NavigationItem) obj2).IsLocked())
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Locked items are set open and skipped. If any unlocked item is closed, the method returns
    /// with no further change. Otherwise the first unlocked item is closed and its index is stored
    /// in the owner as a short. For example, [locked, open, open] opens item 0, closes item 1 and
    /// stores 1. An empty or all-locked list closes nothing.
    /// </summary>
    internal void EnsureSingleSelection()
    {
        int num = -1;
        int index = -1;
        foreach (NavigationItem item in this.items)
        {
            num++;
            if (item.IsLocked())
            {
                item.SetOpen(true);
                continue;
            }
            if (!item.IsOpen())
            {
                return;
            }
            if (index == -1)
            {
                index = num;
            }
        }
        if (index != -1)
        {
            this[index].SetOpen(false);
            this.owner.brua.brtz.bhpi = (short) index;
        }
    }

    /// <summary>
    /// Both indexes must be in range; passing the same index twice leaves the list unchanged.
    /// </summary>
    public void SwapItems(int first, int second)
    {
        object obj2 = this.items[second];
        object obj3 = this.items[first];
        this.items[second] = obj3;
        this.items[first] = obj2;
    }

    internal void MoveItemDown(int from, int to)
    {
        NavigationItem selected = this.GetSelectedItem();
        object obj2 = this.items[from];
        // Inserting first at to + 1 leaves index from unchanged when from is at most to. For
        // example, with from 1 and to 3, the item is inserted at 4, the original at 1 is removed,
        // and the item ends at 3.
        this.items.Insert(to + 1, obj2);
        this.items.RemoveAt(from);
        this.RestoreSelection(selected);
    }

    internal void MoveItemUp(int from, int to)
    {
        NavigationItem selected = this.GetSelectedItem();
        object obj2 = this.items[from];
        // Inserting at to shifts the original up by one, which is why from + 1 is removed next.
        // For example, with from 3 and to 1, the original moves to 4 and is removed there.
        this.items.Insert(to, obj2);
        this.items.RemoveAt(from + 1);
        this.RestoreSelection(selected);
    }

    private void RestoreSelection(NavigationItem selected)
    {
        if (selected != null)
        {
            this.owner.brva((short) this.IndexOf(selected));
        }
    }

    private NavigationItem GetSelectedItem()
    {
        NavigationItem item = null;
        // A selection exists only in Page layout, when brwz() is not 0x7ffd and brwd() is false.
        if ((this.owner.bruc == LayoutMode.Page) && ((this.owner.brwz() != 0x7ffd) && !this.owner.brwd()))
        {
            item = this[this.owner.brwz()];
        }
        return item;
    }

    /// <summary>
    /// Compares by reference and returns -1 when the item is absent.
    /// </summary>
    internal int IndexOf(NavigationItem target)
    {
        NavigationItem current = null;
        int num = -1;
        foreach (NavigationItem item in this.items)
        {
            current = item;
            num++;
            if (target == current)
            {
                return num;
            }
        }
        return -1;
    }

    /// <summary>
    /// Appends the values in the SortedList's key order without clearing the items already present.
    /// </summary>
    internal void LoadFromSortedList(SortedList list)
    {
        NavigationItem item = null;
        foreach (NavigationItem value in list.Values)
        {
            item = value;
            this.items.Add(item);
        }
    }
}
