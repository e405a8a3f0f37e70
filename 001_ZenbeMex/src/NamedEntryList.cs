using System.Collections.Generic;

/// <summary>
/// Holds a labeled list of entries that can be copied together with its own list of entry copies.
/// </summary>
internal sealed class NamedEntryList : BaseEntity
{
    private string mLabel;
    private List<ShallowCloneable> mEntries;

    public NamedEntryList()
    {
    }

    internal string GetLabel()
    {
        return mLabel;
    }

    internal void SetLabel(string label)
    {
        mLabel = label;
    }

    internal List<ShallowCloneable> GetEntries()
    {
        return mEntries;
    }

    internal void SetEntries(List<ShallowCloneable> entries)
    {
        mEntries = entries;
    }

    internal NamedEntryList DeepClone()
    {
        // MemberwiseClone shares the entry list, so a new list of shallow entry clones replaces
        // it; GetEntries must not be null.
        NamedEntryList clone = (NamedEntryList)MemberwiseClone();
        clone.SetEntries(new List<ShallowCloneable>(GetEntries().Count));
        foreach (ShallowCloneable entry in GetEntries())
        {
            clone.GetEntries().Add(entry.ShallowClone());
        }

        return clone;
    }
}
