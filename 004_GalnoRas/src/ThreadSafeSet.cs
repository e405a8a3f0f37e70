/*
 * Keeps a set of string ids as dictionary keys, and every operation takes the same lock. ToList
 * returns a new list, so callers can iterate it while other threads add or remove ids.
 */
using System.Collections.Generic;

internal sealed class ThreadSafeSet
{
    private readonly Dictionary<string, bool> items;
    private readonly object syncRoot;

    public ThreadSafeSet()
    {
        items = new Dictionary<string, bool>();
        syncRoot = new object();
    }

    public List<string> ToList()
    {
        lock (syncRoot)
        {
            var result = new List<string>();

            foreach (string id in items.Keys)
            {
                result.Add(id);
            }

            return result;
        }
    }

    public bool TryAdd(string id)
    {
        // The duplicate check and the insert share one lock, so two threads cannot both add the
        // same id. A duplicate returns false and leaves the set unchanged.
        lock (syncRoot)
        {
            if (items.ContainsKey(id))
            {
                return false;
            }

            items.Add(id, false);
            return true;
        }
    }

    public void Remove(string id)
    {
        lock (syncRoot)
        {
            items.Remove(id);
        }
    }
}
