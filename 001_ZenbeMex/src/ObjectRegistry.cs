/*
 * Hands out sequential ids from one counter to registered qcm entries and to added sbb items, and
 * keeps tags and sbb items in indexed tables.
 */
using System.Collections.Generic;

internal sealed class ObjectRegistry
{
    private int nextId;
    private readonly IndexedList<bye> tags = new IndexedList<bye>();
    private readonly List<qcm> entries = new List<qcm>();
    private readonly IndexedList<sbb> sbbTable = new IndexedList<sbb>();

    public qcm Register(string name)
    {
        qcm entry = new qcm(name, this.NextId(), this);
        this.entries.Add(entry);
        return entry;
    }

    public void AddTag(bye tag)
    {
        this.tags.abea(tag.aopo(), tag);
    }

    public void AddSbb(sbb item)
    {
        this.GetSbbTable().abea(item.dwlf(), item);
        item.dwle().aepr(this.NextId());
    }

    public bye GetTagByIndex(int index)
    {
        return this.tags[index];
    }

    public sbb GetSbbByIndex(int index)
    {
        return this.GetSbbTable()[index];
    }

    private int NextId()
    {
        // Register and AddSbb both draw from this counter, and AddTag does not. Example: two
        // Register calls, then one AddSbb, give ids 0, 1 and 2 and a GetCount of 3.
        return this.nextId++;
    }

    public IList<qcm> GetEntries()
    {
        return (IList<qcm>)this.entries;
    }

    public int GetCount()
    {
        return this.nextId;
    }

    public IndexedList<sbb> GetSbbTable()
    {
        return this.sbbTable;
    }
}
