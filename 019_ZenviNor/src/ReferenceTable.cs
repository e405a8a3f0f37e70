/*
 * Plain state holder for two id counters and two lists. The lists start empty, the getters hand
 * out the live instances, and the setters replace them outright, so callers holding an old list no
 * longer see updates.
 */
using System.Collections.Generic;

internal sealed class ReferenceTable
{
    private uint nextId;
    private uint lastId;
    private List<ElementReference> items = new List<ElementReference>();
    private List<IConfigurableEntity> entries = new List<IConfigurableEntity>();

    public uint GetNextId()
    {
        return nextId;
    }

    public void SetNextId(uint value)
    {
        nextId = value;
    }

    public uint GetLastId()
    {
        return lastId;
    }

    public void SetLastId(uint value)
    {
        lastId = value;
    }

    public List<ElementReference> GetItems()
    {
        return items;
    }

    public void SetItems(List<ElementReference> value)
    {
        items = value;
    }

    public List<IConfigurableEntity> GetEntries()
    {
        return entries;
    }

    public void SetEntries(List<IConfigurableEntity> value)
    {
        entries = value;
    }
}
