/*
 * Holds a name, a description, a context reference and an entry list. The list is created lazily,
 * so GetEntries returns null until EnsureEntries has been called.
 */
using System.Collections;

internal sealed class EntryCollection10
{
    internal string displayName;

    internal string description;

    private ArrayList entries;

    internal ReferenceTarget context;

    internal ArrayList EnsureEntries()
    {
        if (entries == null)
        {
            entries = new ArrayList();
        }

        return entries;
    }

    internal ArrayList GetEntries()
    {
        return entries;
    }
}
