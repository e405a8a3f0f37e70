/*
 * Tracks which names are registered to which service index and keeps the indices bucketed by how
 * many names each one holds, so callers can find the least-used ones. The constructor puts every
 * service from the holder in bucket 0. Register and Unregister then move an index one bucket up or
 * down while updating both name maps. All public calls after construction run under one lock.
 */
using System;
using System.Collections.Generic;

internal sealed class ExtractorRegistry
{
    private readonly Dictionary<string, int> indexByName = new Dictionary<string, int>();
    private readonly Dictionary<int, ErrorList> namesByIndex = new Dictionary<int, ErrorList>();
    private readonly object syncRoot = new object();
    private static readonly int[] EmptyIndices = new int[0];
    /// <summary>
    /// Buckets are sorted by ascending name count; each service index sits in exactly one bucket,
    /// the one matching its name count, and empty buckets are removed.
    /// </summary>
    private readonly SortedDictionary<int, Dictionary<int, bool>> groups = new SortedDictionary<int, Dictionary<int, bool>>();
    private readonly TargetHolder2 target;

    public ExtractorRegistry(TargetHolder2 holder)
    {
        target = holder;
        int i;
        var services = holder.GetTarget();
        Dictionary<int, bool> group;
        int count = services.Count();
        group = new Dictionary<int, bool>();
        for (i = 0; i < count; i++)
        {
            var service = services.GetAt(i);
            namesByIndex.Add(service.GetServiceIndex(), new ErrorList());
            group.Add(service.GetServiceIndex(), false);
        }

        groups.Add(0, group);
    }

    public string[] GetNamesForIndex(int index)
    {
        lock (syncRoot)
        {
            return namesByIndex[index].ToArray();
        }
    }

    public int[] GetFirstGroupKeys()
    {
        lock (syncRoot)
        {
            // The first key of the sorted buckets is the smallest name count, so this returns the
            // least-used indices.
            var keys = groups.Keys.GetEnumerator();
            keys.MoveNext();
            int count = keys.Current;
            var group = groups[count];
            int[] result = new int[group.Count];
            group.Keys.CopyTo(result, 0);
            return result;
        }
    }

    public int[] FindCompatibleIndices(Dictionary<int, bool> excluded, int maxCount)
    {
        lock (syncRoot)
        {
            IEnumerator<int> keys = groups.Keys.GetEnumerator();
            // Walks the buckets from fewest names upward and returns the whole first bucket that
            // holds any index not in excluded, excluded ones included. For buckets {0:[3],
            // 2:[1,5]}, excluded {3} and maxCount 3, it returns [1,5]; with maxCount 2 it returns
            // empty on reaching bucket 2.
            while (keys.MoveNext())
            {
                int count = keys.Current;
                if (count >= maxCount)
                {
                    return EmptyIndices;
                }

                Dictionary<int, bool> group = groups[count];
                if (HasKeyNotIn(group, excluded))
                {
                    int[] result = new int[group.Count];
                    group.Keys.CopyTo(result, 0);
                    return result;
                }
            }

            return EmptyIndices;
        }
    }

    public void Register(string name, int index)
    {
        lock (syncRoot)
        {
            if (!namesByIndex.ContainsKey(index))
            {
                throw new InvalidOperationException("There is no extractor with service index " + index.ToString());
            }

            // Registering a name again first detaches it from its previous index, so each name
            // maps to only one index.
            if (indexByName.ContainsKey(name))
            {
                Unregister(name);
            }

            indexByName.Add(name, index);
            int oldCount = namesByIndex[index].Count;
            int newCount = oldCount + 1;
            namesByIndex[index].Add(name);
            // Moves the index from its old bucket to the next one, for example from bucket 1 to
            // bucket 2 when its second name is added.
            RemoveFromGroup(oldCount, index);
            AddToGroup(newCount, index);
        }
    }

    public bool Unregister(string name)
    {
        lock (syncRoot)
        {
            // Unknown names return false without changing anything.
            if (!indexByName.ContainsKey(name))
            {
                return false;
            }

            int index = indexByName[name];
            indexByName.Remove(name);
            int oldCount = namesByIndex[index].Count;
            int newCount = oldCount - 1;
            namesByIndex[index].Remove(name);
            RemoveFromGroup(oldCount, index);
            AddToGroup(newCount, index);
            return true;
        }
    }

    private void RemoveFromGroup(int count, int index)
    {
        Dictionary<int, bool> group = groups[count];
        group.Remove(index);
        if (group.Count == 0)
        {
            groups.Remove(count);
        }
    }

    private void AddToGroup(int count, int index)
    {
        Dictionary<int, bool> group;
        if (groups.ContainsKey(count))
        {
            group = groups[count];
        }
        else
        {
            group = new Dictionary<int, bool>();
            groups.Add(count, group);
        }

        group.Add(index, false);
    }

    private static bool HasKeyNotIn(Dictionary<int, bool> group, Dictionary<int, bool> excluded)
    {
        foreach (KeyValuePair<int, bool> entry in group)
        {
            if (excluded.ContainsKey(entry.Key))
            {
                continue;
            }

            return true;
        }

        return false;
    }
}
