/*
 * Set of strings built on a Dictionary in which each key maps to itself. It also carries a frozen
 * flag that is only stored and read. AddKey throws ArgumentException on a duplicate or null key,
 * because it calls Add.
 */
using System.Collections.Generic;

internal sealed class StringSet : Dictionary<string, string> 
{
    bool _frozen;

    public void AddKey(string item)
    {
        this.Add(item, item);
    }

    public bool ContainsName(string item)
    {
        return ContainsKey(item);
    }

    public int GetCount()
    {
        return this.Keys.Count;
    }

    public bool IsFrozen()
    {
        return _frozen;
    }

    internal void Unfreeze()
    {
        _frozen = false;
    }

    internal void Freeze()
    {
        _frozen = true;
    }
}
