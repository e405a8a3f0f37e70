/*
 * Stores CacheKey values by ResourceKey2 and remembers the order in which keys were first
 * inserted. The dictionary serves lookups and the list holds the order. Insert and Remove change
 * both, while Replace and Merge change only the dictionary, so an updated key keeps its position.
 * AddOrUpdate appends new keys and merges into existing ones, which is allowed only for keys in
 * mergeableKeys. GetSnapshot hands both collections to a new OrderedMap2.
 */
using System;
using System.Collections.Generic;

internal sealed class OrderedEntryStore
{
	/// <summary>
	/// Only these keys may take a merged value; AddOrUpdate on any other existing key throws
	/// ArgumentException from Merge.
	/// </summary>
	private static readonly HashSet<ResourceKey2> mergeableKeys = new HashSet<ResourceKey2>
	{
		OrderedMap2.ConstantKey5,
		OrderedMap2.ConstantKey6,
		OrderedMap2.ConstantKey1,
		OrderedMap2.ConstantKey14
	};

	private System.Collections.Generic.Dictionary<ResourceKey2, CacheKey> entries = new System.Collections.Generic.Dictionary<ResourceKey2, CacheKey>();

	private System.Collections.Generic.List<ResourceKey2> order = new System.Collections.Generic.List<ResourceKey2>();

	public void AddOrUpdate(ResourceKey2 key, bool flag, IArchiveHolder holder)
	{
		AddOrUpdate(key, flag, holder.Archive());
	}

	public void AddOrUpdate(ResourceKey2 key, bool flag, NodeBase2 node)
	{
		CacheKey value = default(CacheKey);
		if (entries.TryGetValue(key, out value))
		{
			// An existing entry is merged with the node's bytes, while a new entry wraps the node
			// itself in a ByteSequence.
			Merge(value, key, flag, node.ToBytes(StringTable2.Lookup(-2077904491)));
		}
		else
		{
			Insert(key, new CacheKey(flag, new ByteSequence(node)));
		}
	}

	public void AddOrUpdate(ResourceKey2 key, bool flag, byte[] bytes)
	{
		CacheKey value = default(CacheKey);
		if (entries.TryGetValue(key, out value))
		{
			Merge(value, key, flag, bytes);
		}
		else
		{
			Insert(key, new CacheKey(flag, ByteSequence.FromBytes(bytes)));
		}
	}

	public void Add(ResourceKey2 key, CacheKey value)
	{
		if (Contains(key))
		{
			// Unlike AddOrUpdate, Add never merges: any existing key throws, whether mergeable or
			// not.
			throw new ArgumentException(StringTable2.Lookup(-2077954583) + key + StringTable2.Lookup(-2077955048));
		}
		Insert(key, value);
	}

	public void Add(ResourceEntry entry)
	{
		Add(entry.Key(), entry.Value());
	}

	public void AddAll(OrderedMap2 map)
	{
		foreach (ResourceKey2 item in map.ToKeyArray())
		{
			CacheKey value = map.LookupValue(item);
			// Each key goes through AddOrUpdate, so keys already stored are merged. A stored key
			// outside mergeableKeys throws part way through, leaving the keys before it already
			// added.
			AddOrUpdate(item, value.Flag, value.GetPayload().ToArray());
		}
	}

	public OrderedMap2 GetSnapshot()
	{
		return new OrderedMap2(order, entries);
	}

	public bool Contains(ResourceKey2 key)
	{
		return entries.ContainsKey(key);
	}

	public bool IsEmpty()
	{
		// order and entries always hold the same keys, so their counts match.
		return order.Count < 1;
	}

	public void Remove(ResourceKey2 key)
	{
		if (!Contains(key))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077954583) + key + StringTable2.Lookup(-2077955069));
		}
		// List.Remove scans linearly, so the cost of removal grows with the number of keys.
		order.Remove(key);
		entries.Remove(key);
	}

	public void Replace(ResourceKey2 key, bool flag, IArchiveHolder holder)
	{
		Replace(key, flag, holder.Archive());
	}

	public void Replace(ResourceKey2 key, bool flag, NodeBase2 node)
	{
		Replace(key, new CacheKey(flag, new ByteSequence(node)));
	}

	public void Replace(ResourceKey2 key, bool flag, byte[] bytes)
	{
		Replace(key, new CacheKey(flag, ByteSequence.FromBytes(bytes)));
	}

	public void Replace(ResourceKey2 key, CacheKey value)
	{
		if (!Contains(key))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077954583) + key + StringTable2.Lookup(-2077955069));
		}
		// Only the value changes; the key keeps its place in order.
		entries[key] = value;
	}

	public void Replace(ResourceEntry entry)
	{
		Replace(entry.Key(), entry.Value());
	}

	public void Clear()
	{
		// Both collections are replaced with new instances rather than emptied in place.
		entries = new System.Collections.Generic.Dictionary<ResourceKey2, CacheKey>();
		order = new System.Collections.Generic.List<ResourceKey2>();
	}

	private void Insert(ResourceKey2 key, CacheKey value)
	{
		order.Add(key);
		entries.Add(key, value);
	}

	private void Merge(CacheKey existing, ResourceKey2 key, bool flag, byte[] bytes)
	{
		if (!mergeableKeys.Contains(key))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077954583) + key + StringTable2.Lookup(-2077955048));
		}
		// The stored payload and the new bytes are each parsed into an ArgumentList. The two are
		// wrapped together as a two-element ValueCollection2, which becomes the new payload.
		ArgumentList first = ArgumentList.Create(existing.GetPayload().ToArray());
		ArgumentList second = ArgumentList.Create(bytes);
		ValueCollection2 combined = ValueCollection2.FromArray(new ArgumentList[] { first, second });
		// Flags combine by OR: an entry stored with false and merged with true ends up true, and a
		// stored true never drops back to false.
		entries[key] = new CacheKey(existing.GetFlag() | flag, new ByteSequence(combined));
	}
}
