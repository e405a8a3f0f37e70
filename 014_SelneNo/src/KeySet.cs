/*
 * A set of integers stored as a dictionary in which each key maps to itself; AddKey throws
 * ArgumentException on a duplicate. It also carries a lock flag that Lock and Unlock toggle but
 * that no method here checks.
 */
using System.Collections.Generic;

internal sealed class KeySet : Dictionary<int, int>
{
    #region Fields
    private bool locked;

    #endregion

    #region Methods

    public void AddKey(int key)
    {
        Add(key, key);
    }

    public bool HasKey(int key)
    {
        return ContainsKey(key);
    }

    public int GetKeyCount()
    {
        return Keys.Count;
    }

    public bool IsLocked()
    {
        return locked;
    }

    internal void Unlock()
    {
        locked = false;
    }

    internal void Lock()
    {
        locked = true;
    }

    #endregion
}
