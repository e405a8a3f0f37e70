/*
 * Caches one factory-made value per key. Reads use the current dictionary without a lock. On a
 * miss, a copy holding the new entry is built under the lock and then published as the new
 * dictionary.
 */
using System.Collections.Generic;

internal sealed class CopyOnWriteCache<TKey, TValue>
{
	private Dictionary<TKey, TValue> entries;

	private readonly EntryConverterFunc<TKey, TValue> factory;

	private readonly object syncRoot = new object();

	public CopyOnWriteCache(EntryConverterFunc<TKey, TValue> factory)
	{
		ArgumentGuard.RequireNotNull(factory, StringTable.GetString(1523575988));
		this.factory = factory;
		entries = new Dictionary<TKey, TValue>();
	}

	public TValue Get(TKey key)
	{
		if (!entries.TryGetValue(key, out TValue value))
		{
			return AddEntry(key);
		}
		return value;
	}

	private TValue AddEntry(TKey key)
	{
		// The factory runs outside the lock, so two threads missing the same key can both call it;
		// the re-check below keeps whichever value was stored first.
		TValue created = factory.Invoke(key);
		lock (syncRoot)
		{
			if (entries == null)
			{
				entries = new Dictionary<TKey, TValue>();
				entries[key] = created;
			}
			else
			{
				if (entries.TryGetValue(key, out TValue value))
				{
					return value;
				}
				Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>(entries);
				dictionary[key] = created;
				// The barrier makes the filled copy visible before its reference is published.
				System.Threading.Thread.MemoryBarrier();
				entries = dictionary;
			}
			return created;
		}
	}
}
