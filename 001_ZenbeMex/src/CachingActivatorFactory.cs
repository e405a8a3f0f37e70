/// <summary>
/// Caches constructor factory delegates built by an inner ActivatorFactory, keyed by a fixed
/// string, the type and the constructor. A nested cache stamps each entry with its last access
/// time. Lookups themselves trigger sweeps, at most one every 200 ms, and each sweep removes
/// entries idle for at least a second. No timer runs, so an expired entry stays until a later
/// lookup triggers a sweep.
/// </summary>
internal sealed class CachingActivatorFactory : ActivatorCacheBase
{
	private sealed class TimedCache<TKey>
	{
		private sealed class Entry
		{
			public readonly object Value;

			public long LastAccessTicks;

			public Entry(object value)
			{
				Value = value;
			}
		}

		/// <summary>
		/// Holds 0 or 1 and acts as a try-lock, so only one thread sweeps at a time.
		/// </summary>
		private int cleanupRunning;

		private long lastCleanupTicks;

		private readonly long cleanupIntervalTicks;

		private readonly long expirationTicks;

		private readonly System.Collections.Concurrent.ConcurrentDictionary<TKey, Entry> entries = new System.Collections.Concurrent.ConcurrentDictionary<TKey, Entry>();

		public TimedCache(System.TimeSpan expiration, System.TimeSpan cleanupInterval)
		{
			expirationTicks = expiration.Ticks;
			cleanupIntervalTicks = cleanupInterval.Ticks;
			lastCleanupTicks = System.DateTime.UtcNow.Ticks;
		}

		public TValue GetOrCreate<TValue>(TKey key, System.Func<TKey, TValue> factory) where TValue : class
		{
			// Under contention GetOrAdd may run the factory more than once, but only one Entry is
			// stored and returned to every caller.
			Entry orAdd = entries.GetOrAdd(key, (TKey x) => new Entry(factory(x)));
			System.DateTime utcNow = System.DateTime.UtcNow;
			long ticks = utcNow.Ticks;
			System.Threading.Volatile.Write(ref orAdd.LastAccessTicks, ticks);
			// The volatile read cheaply filters most calls, and the CompareExchange admits one
			// thread. The interval is checked again inside because another thread may have just
			// finished a sweep. Example with a 200 ms interval and the last sweep at 0: a call at
			// 250 ms sweeps, and a call at 300 ms does not.
			if (ticks - System.Threading.Volatile.Read(ref lastCleanupTicks) >= cleanupIntervalTicks && System.Threading.Interlocked.CompareExchange(ref cleanupRunning, 1, 0) == 0)
			{
				if (ticks - lastCleanupTicks >= cleanupIntervalTicks)
				{
					RemoveExpired(ticks);
					System.Threading.Volatile.Write(ref lastCleanupTicks, ticks);
				}
				System.Threading.Volatile.Write(ref cleanupRunning, 0);
			}
			// The cast assumes every caller for a given key asks for the same TValue.
			return (TValue)orAdd.Value;
		}

		public void Clear()
		{
			entries.Clear();
			lastCleanupTicks = System.DateTime.UtcNow.Ticks;
		}

		private void RemoveExpired(long nowTicks)
		{
			foreach (System.Collections.Generic.KeyValuePair<TKey, Entry> entry in entries)
			{
				// Expired means idle for at least the expiration span: with 1000 ms, an entry last
				// touched at 0 is removed by any sweep at 1000 ms or later.
				if (nowTicks - System.Threading.Volatile.Read(ref entry.Value.LastAccessTicks) >= expirationTicks)
				{
					entries.TryRemove(entry.Key, out var _);
				}
			}
		}
	}

	private readonly ActivatorFactory innerFactory;

	[CacheKey(new string[] { "id", "declaringType", "member" })]
	private readonly TimedCache<CacheKeyTuple<string, System.Type, System.Reflection.MemberInfo>> cache;

	[UnanalyzableCodeWarning("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
	[RequiresDynamicCodeWarning("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
	public CachingActivatorFactory()
	{
		innerFactory = new ActivatorFactory();
		// Entries expire after 1000 ms idle, and sweeps are attempted at most every 200 ms.
		cache = new TimedCache<CacheKeyTuple<string, System.Type, System.Reflection.MemberInfo>>(System.TimeSpan.FromMilliseconds(1000.0), System.TimeSpan.FromMilliseconds(200.0));
	}

	public override void ClearCache()
	{
		cache.Clear();
	}

	public override System.Func<object> GetConstructorFactory(System.Type type, System.Reflection.ConstructorInfo constructor)
	{
		// On a miss, CreateFactory builds the delegate from the key alone, so the lambda captures
		// nothing else.
		return cache.GetOrCreate(new CacheKeyTuple<string, System.Type, System.Reflection.MemberInfo>(StringTable.GetString(1246176088), type, constructor), CreateFactory);
	}

	private System.Func<object> CreateFactory([CacheKey(new string[] { "id", "declaringType", "member" })] CacheKeyTuple<string, System.Type, System.Reflection.MemberInfo> key)
	{
		// Item3 is cast back to ConstructorInfo, since GetConstructorFactory built the key from
		// one.
		return ((ActivatorCacheBase)innerFactory).GetConstructorFactory(key.Item2, (System.Reflection.ConstructorInfo)(object)key.Item3);
	}
}
