/*
 * Stores each added key as its own dictionary value, and AddKey throws ArgumentException on a
 * duplicate key. Freeze and Unfreeze only toggle the flag that IsFrozen reports; AddKey does not
 * check it.
 */
using System.Collections.Generic;

/// <summary>
/// Set of integers that can be marked as frozen.
/// </summary>
internal sealed class IntegerSet : Dictionary<int, int>
{
    private bool _frozen;

    public IntegerSet()
    {
    }

    public void AddKey(int key)
    {
        this.Add(key, key);
    }

    public bool HasKey(int key)
    {
        return this.ContainsKey(key);
    }

    public int GetCount()
    {
        return this.Keys.Count;
    }

    public bool IsFrozen()
    {
        return this._frozen;
    }

    internal void Unfreeze()
    {
        this._frozen = false;
    }

    internal void Freeze()
    {
        this._frozen = true;
    }
}
