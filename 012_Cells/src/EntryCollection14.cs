/// <summary>
/// Maps string keys to ContextBase values in a list of GroupEntry pairs kept in insertion order,
/// and reports itself as a Hashtable node whose payload is that same list. AddOrUpdate and
/// LookupOrEmpty match keys with StringHelpers.IsSameReference, but Lookup matches with
/// StringHelpers.EqualsIgnoreCase, so the two lookups can find different entries for the same key.
/// </summary>
internal sealed class EntryCollection14 : ContextBase
{
    internal System.Collections.Generic.List<GroupEntry> entries;

    public EntryCollection14()
    {
        entries = new System.Collections.Generic.List<GroupEntry>();
    }

    internal override NodeKind CreateFrame()
    {
        return NodeKind.Hashtable;
    }

    /// <summary>
    /// Returns true when every non-null value reports NodeKind.None from CreateFrame; null values
    /// are skipped, and an empty collection returns true.
    /// </summary>
    internal bool AreAllBound()
    {
        GroupEntry pair;
        for (int i = 0; i < entries.Count; i++)
        {
            pair = entries[i];
            if (pair.kua == null)
                continue;
            if (pair.kua.CreateFrame() != NodeKind.None)
            {
                return false;
            }
        }

        return true;
    }

    internal override object GetPayload()
    {
        return entries;
    }

    public int Count()
    {
        return entries.Count;
    }

    public void AddOrUpdate(string key, ContextBase value)
    {
        // A null value is replaced by EmptyValues.aagc, so this method never stores null.
        if (value == null)
            value = EmptyValues.aagc;

        foreach (var pair in entries)
        {
            var current = pair;
            if (!StringHelpers.IsSameReference(current.kub, key))
                continue;
            // The first matching entry gets the new value and the method returns; a key is
            // appended only when no entry matches.
            current.kua = value;
            return;
        }

        entries.Add(new GroupEntry(key, value));
    }

    internal ContextBase Lookup(string key)
    {
        var tmpPair = default(GroupEntry);
        foreach (var pair in entries)
        {
            tmpPair = pair;

            if (!StringHelpers.EqualsIgnoreCase(tmpPair.kub, key))
                continue;

            var result = tmpPair.kua;
            // The search ends at the first match, and a null value there gives null even if a
            // later entry also matches.
            if (result != null)
                return result;

            break;
        }

        return null;
    }

    internal ContextBase LookupOrEmpty(string key, bool retRoot)
    {
        var tmpPair = default(GroupEntry);
        foreach (var pair in entries)
        {
            tmpPair = pair;

            if (!StringHelpers.IsSameReference(tmpPair.kub, key))
                continue;

            // The first match is returned as it is, even when its value is null.
            return tmpPair.kua;
        }

        // With no match, retRoot false gives EmptyValues.aagc and retRoot true gives null.
        if (!retRoot)
            return EmptyValues.aagc;

        return null;
    }
}
