/*
 * Keeps an ordered list of EditContext entries and answers lookups, removals and layout
 * comparisons over it. Entries are identified by the reference their allf() returns, and
 * FindByKey, and with it Add and RemoveUntil, first purges entries whose aees() is true. Entries
 * whose allk() is true act as a boundary: IndexOfSection stops at the first one that also passes
 * allc().dicp(), while Matches and AddHeaderFootersFor look only at entries before the first
 * allk() entry. UnlinkAfter calls aefd() without removing anything, RemoveByKey removes without
 * calling it, and RemoveUntil does both.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class BlockCollection : IEnumerable<EditContext>, IEnumerable
{
    /// <summary>
    /// Insertion order is kept; Add skips an entry whose allf() key is already present, but
    /// AddHeaderFooters and AddHeaderFootersFor append without that check.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<EditContext> items = new List<EditContext>();

    public IEnumerator<EditContext> GetEnumerator()
    {
        return (IEnumerator<EditContext>)items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Returns null for a null source; otherwise a new list in source order that leaves out null
    /// entries and those whose aees() or allx() is true.
    /// </summary>
    internal static IEnumerable<EditContext> FilterValid(IEnumerable<EditContext> source)
    {
        if (source == null)
        {
            return null;
        }
        List<EditContext> list = new List<EditContext>();
        foreach (EditContext item in source)
        {
            if (item != null && !item.aees() && !item.allx())
            {
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// A null key returns null without purging. Purging first means an entry whose aees() is true
    /// is never returned, and it is dropped from the list as a side effect.
    /// </summary>
    internal EditContext FindByKey(object key)
    {
        if (key == null)
        {
            return null;
        }
        PurgeDeleted();
        foreach (EditContext item in items)
        {
            // Both sides are typed object, so this is a reference comparison, not Equals.
            if (key == item.allf())
            {
                return item;
            }
        }
        return null;
    }

    internal int GetCount()
    {
        return items.Count;
    }

    /// <summary>
    /// A null context, or one whose allf() key already matches a live entry, is ignored.
    /// </summary>
    internal void Add(EditContext context)
    {
        if (context != null && FindByKey(context.allf()) == null)
        {
            items.Add(context);
        }
    }

    /// <summary>
    /// Finds the first entry whose allc() is the same reference as context.allc(); the flag then
    /// stays set, so that entry and every later one get aefd(). The list itself is unchanged, and
    /// nothing happens when no entry matches.
    /// </summary>
    internal void UnlinkAfter(EditContext context)
    {
        if (context == null)
        {
            return;
        }
        bool flag = false;
        foreach (EditContext item in items)
        {
            flag |= (object)item.allc() == (object)context.allc();
            if (flag)
            {
                item.aefd();
            }
        }
    }

    /// <summary>
    /// Returns false with no change when the key is absent. Otherwise it walks from the end,
    /// removing each entry down to and including the keyed one: for [A, B, C] with B's key, C and
    /// then B are removed and A stays. Each removed entry goes through layout.LayoutCell when
    /// alli() is false and allo() is true, then gets aefd(), and allk() entries also get
    /// aqhz(NodeKind5.Removed).
    /// </summary>
    internal bool RemoveUntil(object key, TableLayout layout)
    {
        if (FindByKey(key) == null)
        {
            return false;
        }
        for (int num = GetCount() - 1; num >= 0; num--)
        {
            EditContext item = GetAt(num);
            if (!item.alli() && item.allo())
            {
                layout.LayoutCell(item, true);
            }
            item.aefd();
            if (item.allk())
            {
                item.allc().aqhz(NodeKind5.Removed);
            }
            items.RemoveAt(num);
            if (item.allf() == key)
            {
                break;
            }
        }
        return true;
    }

    /// <summary>
    /// Removes only the first entry with a reference-equal key, without purging; the break is
    /// needed because changing a List during foreach makes the next MoveNext throw.
    /// </summary>
    internal void RemoveByKey(object key)
    {
        int num = 0;
        foreach (EditContext item in items)
        {
            if (key == item.allf())
            {
                items.RemoveAt(num);
                break;
            }
            num++;
        }
    }

    /// <summary>
    /// Runs backwards so RemoveAt never shifts an entry that has not been checked yet.
    /// </summary>
    private void PurgeDeleted()
    {
        for (int num = items.Count - 1; num >= 0; num--)
        {
            if (GetAt(num).aees())
            {
                items.RemoveAt(num);
            }
        }
    }

    internal EditContext GetAt(int index)
    {
        return items[index];
    }

    /// <summary>
    /// Drops every entry whose allc().dicp() is false or whose allk() is true, backwards for the
    /// same index reason, and returns how many were removed.
    /// </summary>
    internal int RemoveOrphans()
    {
        int num = 0;
        for (int num2 = items.Count - 1; num2 >= 0; num2--)
        {
            EditContext item = GetAt(num2);
            if (!item.allc().dicp() || item.allk())
            {
                items.RemoveAt(num2);
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// True when some dicp() entry without allk() comes before any dicp() entry with allk().
    /// </summary>
    internal bool HasHeaderFooter()
    {
        return IndexOfSection(null) != -1;
    }

    /// <summary>
    /// Returns the index of the first dicp() entry whose aqhz(DocumentPartKinds.HeaderFooter) is
    /// the same reference as section, or of the first dicp() entry at all when section is null.
    /// Entries failing dicp() are skipped, and meeting a dicp() entry with allk() first gives -1:
    /// in [X (S1), Y (allk), Z (S2)], asking for S2 returns -1.
    /// </summary>
    internal int IndexOfSection(LayoutRow section)
    {
        int num;
        for (num = 0; num < GetCount(); num++)
        {
            EditContext item = GetAt(num);
            if (item.allc().dicp())
            {
                if (item.allk())
                {
                    num = -1;
                    break;
                }
                if (section == null || (object)item.allc().aqhz(DocumentPartKinds.HeaderFooter) == section)
                {
                    break;
                }
            }
        }
        // A loop that ran to the end without a break leaves num equal to the count, meaning not
        // found.
        if (num >= GetCount())
        {
            num = -1;
        }
        return num;
    }

    /// <summary>
    /// Returns the index of the first entry that passes both allc().dicp() and allk(), or -1.
    /// </summary>
    internal int IndexOfMainBody()
    {
        int num;
        for (num = 0; num < GetCount(); num++)
        {
            EditContext item = GetAt(num);
            if (item.allc().dicp() && item.allk())
            {
                break;
            }
        }
        if (num >= GetCount())
        {
            num = -1;
        }
        return num;
    }

    /// <summary>
    /// Compares the entries before this list's first allk() entry by index: the other entry must
    /// exist, must not be aees() or allk(), must be allo(), and allr(false).dgun must accept the
    /// pair. After that prefix, an entry still left in other at the same index must be a non-aees()
    /// allk() entry, so [A, K] against [A', B'] fails because B' is not allk().
    /// </summary>
    internal bool Matches(BlockCollection other)
    {
        int num = 0;
        for (; num < GetCount(); num++)
        {
            EditContext item = GetAt(num);
            if (item.allk())
            {
                break;
            }
            if (num >= other.GetCount())
            {
                return false;
            }
            EditContext otherItem = other.GetAt(num);
            if (otherItem.aees())
            {
                return false;
            }
            if (otherItem.allk())
            {
                return false;
            }
            if (!otherItem.allo())
            {
                return false;
            }
            if (!item.allr(false).dgun(otherItem.allr(false)))
            {
                return false;
            }
        }
        bool flag = num < other.GetCount();
        if (flag)
        {
            EditContext rest = other.GetAt(num);
            flag = rest.aees() || !rest.allk();
        }
        return !flag;
    }

    /// <summary>
    /// Appends every non-aees() allk() entry of other, in order.
    /// </summary>
    internal void AddHeaderFooters(BlockCollection other)
    {
        foreach (EditContext item in other)
        {
            if (!item.aees() && item.allk())
            {
                items.Add(item);
            }
        }
    }

    /// <summary>
    /// Does nothing unless section is non-null and azwj() is true. Otherwise walks other's
    /// non-aees() entries up to its first allk() one, appending those whose HeaderFooter row has
    /// the same IsRowBased() as section.
    /// </summary>
    internal void AddHeaderFootersFor(BlockCollection other, LayoutRow section)
    {
        if (section == null || !section.azwj())
        {
            return;
        }
        foreach (EditContext item in other)
        {
            if (!item.aees())
            {
                if (item.allk())
                {
                    break;
                }
                if (((LayoutRow)(object)item.allc().aqhz(DocumentPartKinds.HeaderFooter)).IsRowBased() == section.IsRowBased())
                {
                    items.Add(item);
                }
            }
        }
    }

    internal void Clear()
    {
        items.Clear();
    }
}
