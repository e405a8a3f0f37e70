/*
 * Keeps a two-way, many-to-many mapping between string names and integer ids, filled only through
 * AddMapping. GetId and GetName return the first entry of the matching list. The plural forms
 * return the whole list. A missing name gives id 0, or an array holding only 0. A missing id gives
 * a fixed string from StringTable.
 */
using System.Collections.Generic;

internal abstract class NameIdRegistry
{
    private Dictionary<string, int[]> idsByName;
    private Dictionary<int, List<string>> namesById;

    public NameIdRegistry()
    {
        this.idsByName = new Dictionary<string, int[]>();
        this.namesById = new Dictionary<int, List<string>>();
    }

    public virtual int GetId(string name)
    {
        if (this.idsByName.ContainsKey(name))
        {
            // Requires the stored array to be non-empty; an empty array makes [0] throw
            // IndexOutOfRangeException.
            return this.idsByName[name][0];
        }
        return 0;
    }

    public virtual int[] GetIds(string name)
    {
        if (this.idsByName.ContainsKey(name))
        {
            // Returns the stored array itself, so writing into it changes what later lookups of
            // this name return.
            return this.idsByName[name];
        }
        // new int[1] is { 0 }, the same fallback that GetId gives as a single value.
        return new int[1];
    }

    public virtual string GetName(int id)
    {
        if (this.namesById.ContainsKey(id))
        {
            return this.namesById[id][0];
        }
        return StringTable.DecodeString(2109496522);
    }

    public virtual string[] GetNames(int id)
    {
        if (this.namesById.ContainsKey(id))
        {
            // ToArray returns a copy, so callers cannot change the stored list through it.
            return this.namesById[id].ToArray();
        }
        return new string[] { StringTable.DecodeString(2109496522) };
    }

    internal void AddMapping(string name, int[] ids)
    {
        // Adding a name again replaces its array here. namesById only ever gains entries, so ids
        // from the earlier array still list the name, and repeating an id adds the name a second
        // time.
        this.idsByName[name] = ids;
        foreach (int id in ids)
        {
            if (!this.namesById.ContainsKey(id))
            {
                this.namesById.Add(id, new List<string>());
            }
            this.namesById[id].Add(name);
        }
    }

    internal int[] GetAllIds()
    {
        // The ids come out in the dictionary's enumeration order, which is not guaranteed to be
        // ascending or to follow insertion order.
        int[] ids = new int[this.namesById.Keys.Count];
        int index = 0;
        foreach (int id in this.namesById.Keys)
        {
            ids[index++] = id;
        }
        return ids;
    }
}
