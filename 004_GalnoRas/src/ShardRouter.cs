/*
 * Tracks which shard (service index) each string key is assigned to, and groups shards by how many
 * keys they hold so the least-loaded ones can be found. Three maps stay in step under one lock:
 * key to shard, shard to its key list, and a sorted map from load to the set of shards with that
 * load. The constructor registers every service from the holder at load 0. AddKey and RemoveKey
 * move a shard between load buckets each time its key count changes.
 */
#pragma warning disable 102, 108, 162, 219, 414, 649, 693, 1635, 1718

using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class ShardRouter
{
    private readonly ContentHolder2 content;
    private readonly System.Collections.Generic.Dictionary<string, int> shardByKey =
      new System.Collections.Generic.Dictionary<string, int>();
    private readonly System.Collections.Generic.Dictionary<int, ErrorList> keysByShard =
      new System.Collections.Generic.Dictionary<int, ErrorList>();
    /// <summary>
    /// Keyed by key count in ascending order, and each value serves as a set of shard indexes whose
    /// bool is always false. Empty buckets are removed, so the first key is the current minimum
    /// load.
    /// </summary>
    private readonly System.Collections.Generic.SortedDictionary<int, System.Collections.Generic.Dictionary<int, bool>> shardsByLoad =
      new System.Collections.Generic.SortedDictionary<int, System.Collections.Generic.Dictionary<int, bool>>();
    private readonly object syncRoot = new object();
    public ShardRouter(ContentHolder2 holder)
    {
      content = holder;
      ServiceList2 services = holder.GetContent();
      int serviceCount = services.CountServices();
      System.Collections.Generic.Dictionary<int, bool> shards = new System.Collections.Generic.Dictionary<int, bool>();
      for (int index = 0; index < serviceCount; index++)
      {
        IndexItem service = services.GetServiceAt(index);
        keysByShard.Add(service.GetIndex(), new ErrorList());
        shards.Add(service.GetIndex(), false);
      }
      shardsByLoad.Add(0, shards);
    }

    private static readonly int[] emptyShards = new int[0];
    public void AddRange(System.Collections.Generic.Dictionary<string, int> keys)
    {
      foreach (System.Collections.Generic.KeyValuePair<string, int> pair in keys)
        AddKey(pair.Key, pair.Value);
    }
    

    public string[] GetKeys(int shard)
    {
      object lockObject = syncRoot;
      System.Threading.Monitor.Enter(lockObject);
      try
      {
        return keysByShard[shard].ToArray();
      }
      finally
      {
        System.Threading.Monitor.Exit(lockObject);
      }
    }
    

    /// <summary>
    /// Returns the shards in the first, lowest-load bucket; while no keys are assigned, this is
    /// every shard.
    /// </summary>
    public int[] GetLiveServices()
    {
      object lockObject = syncRoot;
      System.Threading.Monitor.Enter(lockObject);
      try
      {
        System.Collections.Generic.IEnumerator<int> loads = shardsByLoad.Keys.GetEnumerator();
        loads.MoveNext();
        System.Collections.Generic.Dictionary<int, bool> shards = shardsByLoad[loads.Current];
        int[] result = new int[shards.Count];
        shards.Keys.CopyTo(result, 0);
        return result;
      }
      finally
      {
        System.Threading.Monitor.Exit(lockObject);
      }
    }
    

    /// <summary>
    /// Walks buckets from the lowest load upward and returns the whole first bucket that holds any
    /// shard not in excluded, including that bucket's excluded shards. For example, with {0:[1,2],
    /// 1:[3]} and 1 and 2 excluded, it returns [3]; with only 1 excluded, it returns [1,2]. A
    /// shared empty array comes back when every shard is excluded.
    /// </summary>
    public int[] GetLeastLoaded(System.Collections.Generic.Dictionary<int, bool> excluded)
    {
      object lockObject = syncRoot;
      System.Threading.Monitor.Enter(lockObject);
      try
      {
        System.Collections.Generic.IEnumerator<int> loads = shardsByLoad.Keys.GetEnumerator();
        while (loads.MoveNext())
        {
          int load = loads.Current;
          System.Collections.Generic.Dictionary<int, bool> shards = shardsByLoad[load];
          if (HasKeyMissingIn(shards, excluded))
          {
            int[] result = new int[shards.Count];
            shards.Keys.CopyTo(result, 0);
            return result;
          }
        }
        return emptyShards;
      }
      finally
      {
        System.Threading.Monitor.Exit(lockObject);
      }
    }
    

    /// <summary>
    /// An unknown shard throws before anything changes. RemoveKey first detaches the key from any
    /// earlier shard (Monitor is re-entrant), so shardByKey.Add cannot meet a duplicate and
    /// re-adding moves the key. The load is read before the add, so the shard leaves bucket n and
    /// joins n+1.
    /// </summary>
    public void AddKey(string key, int shard)
    {
      object lockObject = syncRoot;
      System.Threading.Monitor.Enter(lockObject);
      try
      {
        if (!keysByShard.ContainsKey(shard))
          throw new System.InvalidOperationException("There is no shard with service index " + shard.ToString());
        this.RemoveKey(key);

        shardByKey.Add(key, shard);
        int oldLoad = keysByShard[shard].Count;
        int newLoad = oldLoad + 1;
        keysByShard[shard].Add(key);
        this.RemoveFromBucket(oldLoad, shard);
        AddToBucket(newLoad, shard);
      }
      finally
      {
        System.Threading.Monitor.Exit(lockObject);
      }
    }
    

    /// <summary>
    /// Unknown keys return false. Otherwise the shard moves from bucket n to n-1, which may
    /// recreate bucket 0.
    /// </summary>
    public bool RemoveKey(string key)
    {
      object lockObject = syncRoot;
      System.Threading.Monitor.Enter(lockObject);
      try
      {
        if (shardByKey.ContainsKey(key))
        {
          int shard = shardByKey[key];
          shardByKey.Remove(key);
          int oldLoad = keysByShard[shard].Count;
          int newLoad = oldLoad - 1;
          keysByShard[shard].Remove(key);
          this.RemoveFromBucket(oldLoad, shard);
          AddToBucket(newLoad, shard);
          return true;
        }
        else
          return false;
      }
      finally
      {
        System.Threading.Monitor.Exit(lockObject);
      }
    }
    
    /// <summary>
    /// -1 means the key is unassigned; the final return is reached only on a miss.
    /// </summary>
    public int GetShard(string key)
    {
      object lockObject = syncRoot;
      System.Threading.Monitor.Enter(lockObject);
      try
      {
        if (shardByKey.ContainsKey(key))
          return shardByKey[key];
      }
      finally
      {
        System.Threading.Monitor.Exit(lockObject);
      }
      return -1;
    }
    /// <summary>
    /// Removing emptied buckets keeps the sorted map's first key a load that some shard actually
    /// has.
    /// </summary>
    private void RemoveFromBucket(int load, int shard)
    {
shardsByLoad[load].Remove(shard);

      if (shardsByLoad[load].Count == 0)
        shardsByLoad.Remove(load);
    }
    private void AddToBucket(int load, int shard)
    {
      System.Collections.Generic.Dictionary<int, bool> shards;
      if (shardsByLoad.ContainsKey(load))
        shards = shardsByLoad[load];
      else
      {
        shards = new System.Collections.Generic.Dictionary<int, bool>();
        shardsByLoad.Add(load, shards);
      }
      shards.Add(shard, false);
    }

    private static bool HasKeyMissingIn(System.Collections.Generic.Dictionary<int, bool> shards, System.Collections.Generic.Dictionary<int, bool> excluded)
    {
      foreach (System.Collections.Generic.KeyValuePair<int, bool> pair in shards)
      {
        if (excluded.ContainsKey(pair.Key))
          continue;
        return true;
      }
      return false;
    }
}
