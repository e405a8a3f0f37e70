/*
 * Stores each name as both key and value, so a lookup returns the stored string instance.
 * Dictionary.Add throws ArgumentException on a duplicate name. The frozen flag is only recorded
 * here and read through IsFrozen.
 */
using System.Collections.Generic;

internal sealed class InternedNameTable : Dictionary<string, string>
{
    private bool frozen;

    public InternedNameTable()
    {
    }

    public void AddName(string ns)
    {
        this.Add(ns, ns);
    }

    public bool ContainsName(string ns)
    {
        return this.ContainsKey(ns);
    }

    public int CountNames()
    {
        return this.Keys.Count;
    }
    
    public bool IsFrozen()
    {
        return this.frozen;
    }

    internal void Unfreeze()
    {
        this.frozen = false;
    }

    internal void Freeze()
    {
        this.frozen = true;
    }
}
