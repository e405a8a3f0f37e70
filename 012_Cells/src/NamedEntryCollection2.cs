using System;

/// <summary>
/// A collection of text pairs found by their first text
/// </summary>
internal sealed class NamedEntryCollection2: System.Collections.CollectionBase
{
    /// <summary>
    /// Indexer
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public TextPair this[int index]
    {
        get
        {
            return ((TextPair)InnerList[index]);
        }
    }

    public TextPair FindByName(String sfilter)
    {
        TextPair slist = null;
        foreach (TextPair s in InnerList)
        {
            // String == is an ordinal, case-sensitive match. Only the first match is returned, and
            // the result is null when none exists.
            if (s.First() == sfilter)
            {
                slist = s;
                break;
            }
        }

        return slist;
    }

    /// <summary>
    /// Returns the index of the entry with the given name, adding it when missing
    /// </summary>
    public int GetOrAddIndex(String sFilter, String sVerifier)
    {
        // When the name exists, its index is returned and sVerifier is ignored.
        for (int i = 0; i < Count; i++)
        {
            if (((TextPair)InnerList[i]).First() == sFilter)
            {
                return i;
            }
        }

        return AddEntry(sFilter, sVerifier);
    }

    public void RemoveByName(String sFilter)
    {
        for (int i = 0; i < Count; i++)
        {
            // Removes only the first entry with this name.
            if (((TextPair)InnerList[i]).First() == sFilter)
            {
                InnerList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Adds an entry without looking for an existing one
    /// </summary>
    internal int AddEntry(String sFilter, String sVerifier)
    {
        // Duplicate names are allowed. FindByName and GetOrAddIndex then see only the earliest.
        TextPair s = new TextPair(sFilter, sVerifier);
        InnerList.Add(s);
        // The new entry is last, so its index is Count - 1.
        return (int)(Count - 1);
    }
}
