/*
 * Stores IVersionedItem objects in a Hashtable keyed by integer id, in one of two modes fixed at
 * construction. In versioned mode, ids come from a counter with the sign bit set, or from the
 * item's own version. In the other mode, null placeholders reserve counter ids and real items fill
 * the lowest null slot.
 */
using System;
using System.Collections;

internal sealed class IdentifiedCollection
{
    private readonly bool isVersioned;

    private readonly Hashtable items = new Hashtable();

    private int nextId;

    internal IVersionedItem this[int id] => (IVersionedItem)items[id];

    internal IdentifiedCollection(bool isVersioned) => this.isVersioned = isVersioned;

    internal void Add(IVersionedItem item)
    {
        int id;
        if (isVersioned)
        {
            // While the table holds at most 19 entries, a new id is issued and stored on the item.
            // For example, nextId 3 gives 3 | int.MinValue. After that, the item's own version is
            // used.
            if (items.Count <= 19)
            {
                int current = this.nextId;
                this.nextId = current + 1;
                id = current;
                id |= int.MinValue;
                item.SetVersion(id);
            }
            else
                id = item.GetVersion();
        }
        else if (item == null)
        {
            int current = this.nextId;
            this.nextId = current + 1;
            id = current;
        }
        else
            id = FindFreeSlot();
        items[id] = item;
    }

    internal void Remove(int id)
    {
        if (isVersioned)
        {
            // Ids with the sign bit set, as Add issues them, stay in place. Unversioned removal
            // only nulls the slot, so FindFreeSlot can reuse it.
            if ((id & int.MinValue) == int.MinValue)
                return;
            items.Remove(id);
        }
        else
            items[id] = null;
    }

    private int FindFreeSlot()
    {
        for (int index = 0; index < items.Count; ++index)
        {
            if (!items.ContainsKey(index))
                throw new InvalidOperationException(StringTable.GetString(1522542500));
            if (items[index] == null)
                return index;
        }
        throw new InvalidOperationException(StringTable.GetString(1522542470));
    }
}
