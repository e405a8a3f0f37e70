/*
 * Builds constructor factories through a wrapped DynamicMethodFactory and keeps each one in a
 * time-limited cache keyed by type and constructor. GetConstructorFactory forms a three-part key
 * and asks the nested ExpiringCache for it. On a miss the cache calls CreateFactory, which hands
 * the type and constructor to the wrapped factory. Each lookup stamps its entry's access time and
 * may start a purge of stale entries. ClearCache drops everything at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

internal sealed class ConstructorFactoryCache : DynamicBase
{
    [RequiresRuntimeCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
    [RequiresDynamicCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
    public ConstructorFactoryCache()
    {
        this.factory = new DynamicMethodFactory();
        // Entries expire 1000 ms after their last access, and a purge is attempted at most every
        // 200 ms. An idle entry is therefore removed by the first purge that runs at least 1000 ms
        // after its last use. Purges only run during lookups.
        this.cache = new ExpiringCache<EdgeStyleResult<string, Type, MemberInfo>>(TimeSpan.FromMilliseconds(1000), TimeSpan.FromMilliseconds(200));
    }

    public override void ClearCache()
    {
        this.cache.Clear();
    }

    public override System.Func<object> GetConstructorFactory(Type type, ConstructorInfo constructor)
    {
        // The first key part is the same on every call, so entries differ only by type and
        // constructor.
        return this.cache.GetOrCreate<Func<object>>(new EdgeStyleResult<string, Type, MemberInfo>(StringTable2.Lookup(-2077882077), type, constructor), CreateFactory);
    }

    private Func<object> CreateFactory(
        [MemberNames(new string[] { "id", "declaringType", "member" })]
        EdgeStyleResult<string, Type, MemberInfo> key)
    {
        // Takes the type and the member back out of the key. The member is cast to ConstructorInfo
        // because the key stores it as MemberInfo.
        return ((DynamicBase)this.factory).GetConstructorFactory(key.alui, (ConstructorInfo)key.aluj);
    }

    private sealed class ExpiringCache<TKey>
    {
        public ExpiringCache(TimeSpan expiration, TimeSpan purgeInterval)
        {
            this.expirationTicks = expiration.Ticks;
            this.purgeIntervalTicks = purgeInterval.Ticks;
            this.lastPurgeTicks = DateTime.UtcNow.Ticks;
        }

        public TValue GetOrCreate<TValue>(TKey key, Func<TKey, TValue> valueFactory) where TValue : class
        {
            // A new holder per call carries the factory into GetOrAdd. GetOrAdd may run the
            // factory more than once when threads race on a missing key, but only one entry is
            // kept.
            ExpiringCache<TKey>.FactoryHolder<TValue> holder = new ExpiringCache<TKey>.FactoryHolder<TValue>();
            holder.Factory = valueFactory;
            ExpiringCache<TKey>.CacheEntry entry = this.entries.GetOrAdd(key, new Func<TKey, ExpiringCache<TKey>.CacheEntry>(holder.CreateEntry));
            DateTime now = DateTime.UtcNow;
            long nowTicks = now.Ticks;
            // The time is stamped on hits and misses alike, so every lookup keeps its entry alive.
            Volatile.Write(ref entry.LastAccessTicks, nowTicks);
            // Most calls return here. Only a caller that finds the interval elapsed and wins the
            // compare-exchange on purging goes on, so at most one purge runs at a time.
            if (nowTicks - Volatile.Read(ref this.lastPurgeTicks) < this.purgeIntervalTicks || Interlocked.CompareExchange(ref this.purging, 1, 0) != 0)
                return (TValue)entry.Value;

            // Checked again after taking the flag because another thread may have just purged and
            // moved lastPurgeTicks forward.
            if (nowTicks - this.lastPurgeTicks >= this.purgeIntervalTicks)
            {
                this.RemoveExpired(nowTicks);
                Volatile.Write(ref this.lastPurgeTicks, nowTicks);
            }

            Volatile.Write(ref this.purging, 0);
            return (TValue)entry.Value;
        }

        public void Clear()
        {
            this.entries.Clear();
            // Resetting the purge clock defers the next purge by a full interval.
            this.lastPurgeTicks = DateTime.UtcNow.Ticks;
        }

        private void RemoveExpired(long nowTicks)
        {
            foreach (KeyValuePair<TKey, ExpiringCache<TKey>.CacheEntry> kv in this.entries)
            {
                // For example, an entry last accessed at 0 ms is removed by a purge at 1000 ms but
                // kept by one at 999 ms.
                if (nowTicks - Volatile.Read(ref kv.Value.LastAccessTicks) >= this.expirationTicks)
                {
                    this.entries.TryRemove(kv.Key, out _);
                }
            }
        }
        
        private readonly long expirationTicks;

        private readonly long purgeIntervalTicks;

        private long lastPurgeTicks;

        private int purging;

        private readonly ConcurrentDictionary<TKey, ExpiringCache<TKey>.CacheEntry> entries = new ConcurrentDictionary<TKey, ExpiringCache<TKey>.CacheEntry>();


        internal sealed class CacheEntry
        {
            public CacheEntry(object value)
            {
                this.Value = value;
            }

            public readonly object Value;

            public long LastAccessTicks;
        }

        internal sealed class FactoryHolder<TResult> where TResult : class
        {
            public Func<TKey, TResult> Factory;

            internal ExpiringCache<TKey>.CacheEntry CreateEntry(TKey key)
            {
                return new ExpiringCache<TKey>.CacheEntry(Factory(key));
            }
        }
    }
    
    private readonly DynamicMethodFactory factory;
    
    [MemberNames(new string[] { "id", "declaringType", "member" })]
    private readonly ExpiringCache<EdgeStyleResult<string, Type, MemberInfo>> cache;
}
