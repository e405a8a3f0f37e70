/*
 * Keeps IStateApplier entries in an untyped list; removing an absent entry does nothing.
 */
using System.Collections;

internal sealed class EntryCollection : CollectionBase
{
    public void AddEntry(IStateApplier entry)
    {
        List.Add(entry);
    }

    public void RemoveEntry(IStateApplier entry)
    {
        if (List.Contains(entry))
        {
            List.Remove(entry);
        }
    }
}
