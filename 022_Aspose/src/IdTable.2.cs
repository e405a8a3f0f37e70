/*
 * Maps int ids to IPositionSetter items in a Hashtable under one of two numbering schemes fixed by
 * the constructor flag; the indexer returns null for an unknown id.
 */
using System;
using System.Collections;

internal sealed class IdTable
{
    private readonly bool flagIds;
    private int nextId;
    private readonly Hashtable entries = new Hashtable();

    internal IdTable(bool flagIds)
    {
        this.flagIds = flagIds;
    }


    internal IPositionSetter this[int id]
    {
        get
        {
            return (IPositionSetter)entries[id];
        }
    }


    internal void Add(IPositionSetter item)
    {
        int id;
        if (flagIds)
        {
            // While the table holds 19 or fewer entries, the id is a counter with the sign bit set
            // and is written into the item; for example, the first gets 0 | int.MinValue =
            // int.MinValue. Later items keep their own nxw() id.
            if (entries.Count <= 19)
            {
                id = nextId++;
                id |= int.MinValue;
                item.SetPosition(id);
            }
            else
            {
                id = item.nxw();
            }
        }
        else if (item == null)
        {
            id = nextId++;
        }
        else
        {
            id = FindFreeSlot();
        }

        entries[id] = item;
    }


    internal void Remove(int id)
    {
        if (flagIds)
        {
            // Sign-bit ids are never removed in this mode.
            if ((id & int.MinValue) == int.MinValue)
            {
                return;
            }

            entries.Remove(id);
            return;
        }

        // The slot stays, holding null, so that FindFreeSlot can hand it out again.
        entries[id] = null;
    }


    private int FindFreeSlot()
    {
        // Returns the first id below Count whose value is null; a gap in the keys or the lack of
        // any null slot throws.
        for (int id = 0; id < entries.Count; id++)
        {
            if (!entries.ContainsKey(id))
            {
                throw new InvalidOperationException(StringTable.DecodeString(2109726592));
            }

            if (entries[id] == null)
            {
                return id;
            }
        }

        throw new InvalidOperationException(StringTable.DecodeString(2109726630));
    }
}
