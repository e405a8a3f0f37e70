/*
 * Keeps ListLink entries in insertion order, copies another list's entries in for a sheet, and
 * finds an entry by name.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class EntryList3 : CollectionBase
{
    /// <summary>
    /// Appends to this list without clearing it. Each copy is bound to the target sheet and filled
    /// from its source by awgx.
    /// </summary>
    internal void MergeInto(Worksheet3 sheet, EntryList3 source, CopyContext context)
    {
        foreach (ListLink item in source)
        {
            ListLink copy = new ListLink(sheet);
            copy.awgx(item, context);
            AddEntry(copy);
        }
    }

    internal int AddEntry(ListLink entry)
    {
        InnerList.Add(entry);
        return InnerList.Count - 1;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ListLink this[int index]
    {
        get
        {
            return (ListLink)InnerList[index];
        }
    }

    /// <summary>
    /// Linear search that returns the first match, or null.
    /// </summary>
    internal ListLink FindEntry(string name)
    {
        foreach (ListLink entry in this)
        {
            if (entry.awgz() == name)
            {
                return entry;
            }
        }

        return null;
    }
}
