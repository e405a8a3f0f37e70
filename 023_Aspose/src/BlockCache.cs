/// <summary>
/// Holds two independent caches, each behind its own lock. The first is a fixed pool of
/// settings.c() entries keyed by v, each with a settings.d()-byte buffer: Store overwrites the
/// entry with the oldest timestamp, and TryGet copies a hit out and refreshes its timestamp. The
/// second maps keys to weakly referenced byte buffers, and a small ring of strong references keeps
/// the most recently stored or read blocks from being collected. Store and PutWeakBlock build all
/// state on first call; until then the lookup methods report a miss.
/// </summary>
internal sealed class BlockCache {
    private CacheEntry[] entries = null;
    /// <summary>
    /// After an eviction a key may map to null. These null values count as misses and are pruned by
    /// RemoveEmptyEntries.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, CacheEntry> entryMap = null;
    private readonly object entryLock = new object();
    /// <summary>
    /// Volatile, so the unlocked checks in EnsureInitialized and the lookups see true only after
    /// the locked setup has written the other fields.
    /// </summary>
    private volatile bool initialized;
    private CacheSettings settings;
    private System.Collections.Generic.Dictionary<int, System.WeakReference> weakBlocks;
    private object weakLock;
    /// <summary>
    /// Size at which PurgeDeadReferences rebuilds weakBlocks. It starts at settings.t() and is
    /// later reset from the count of surviving blocks.
    /// </summary>
    private int purgeThreshold;
    /// <summary>
    /// Ring of strong references; recentIndex is the next slot to overwrite.
    /// </summary>
    private object[] recentBlocks;
    private int recentIndex;

    public BlockCache(CacheSettings settings) {
        this.settings = settings;
    }

    private void EnsureInitialized() {
        if (this.initialized)
            return;

        lock (this.entryLock) {
            // Second test under the lock stops two threads that both saw false from building the
            // state twice.
            if (this.initialized)
                return;

            this.entries = new CacheEntry[this.settings.c()];
            for (int i = 0; i < this.settings.c(); i++) {
                this.entries[i] = new CacheEntry();
            }

            this.entryMap = new System.Collections.Generic.Dictionary<int, CacheEntry>();

            this.weakBlocks = new System.Collections.Generic.Dictionary<int, System.WeakReference>();
            this.weakLock = new object();
            this.purgeThreshold = this.settings.t();
            this.recentBlocks = new object[this.settings.n()];

            this.initialized = true;
        }
    }

    public void Store(CacheEntry entry) {
        this.EnsureInitialized();

        lock (this.entryLock) {
            CacheEntry cacheEntry;
            // A key that is already cached only takes the incoming entry's timestamp; its bytes
            // are not replaced.
            if (this.entryMap.TryGetValue(entry.v, out cacheEntry) && (cacheEntry != null)) {
                cacheEntry.t = entry.t;
                return;
            }

            // Linear scan for the smallest timestamp picks the least recently used slot; on ties
            // the lowest index wins.
            int lruIndex = 0;
            var minAccessTime = this.entries[0].t;
            for (int i = 1; i < this.settings.c(); i++) {
                var current = this.entries[i];

                if (current.t < minAccessTime) {
                    lruIndex = i;
                    minAccessTime = current.t;
                }
            }

            cacheEntry = this.entries[lruIndex];

            // A slot without a buffer has never held data, so it gets one. Otherwise its old key
            // is set to null rather than removed.
            if (cacheEntry.d == null) {
                cacheEntry.d = new byte[this.settings.d()];
            } else {
                this.entryMap[cacheEntry.v] = null;
            }

            this.CopyEntry(entry, cacheEntry);

            this.entryMap[cacheEntry.v] = cacheEntry;

            // remove empty references
            int cleanupThreshold = this.settings.c() * 2;
            if (this.entryMap.Count > cleanupThreshold) {
                this.RemoveEmptyEntries();
            }
        }
    }

    private void RemoveEmptyEntries() {
        var dictionary = this.entryMap;

        var lstNullKeys = new System.Collections.Generic.List<int>();
        foreach (var cacheValue in dictionary) {
            if (cacheValue.Value == null) {
                lstNullKeys.Add(cacheValue.Key);
            }
        }

        foreach (var k in lstNullKeys) {
            dictionary.Remove(k);
        }
    }

    /// <summary>
    /// Copies into the caller's target, whose d buffer must hold settings.d() bytes. Because
    /// CopyEntry stamps the cached entry, a hit counts as a use for eviction.
    /// </summary>
    public bool TryGet(int key, ref CacheEntry target) {
        if (!this.initialized)
            return false;

        lock (this.entryLock) {
            CacheEntry cacheEntry;
            if (this.entryMap.TryGetValue(key, out cacheEntry) && (cacheEntry != null)) {
                this.CopyEntry(cacheEntry, target);
                return true;
            }
        }

        return false;
    }

    private void CopyEntry(CacheEntry source, CacheEntry target) {
        // The source is stamped as well: in Store that is the caller's entry, in TryGet the cached
        // one.
        source.t = System.DateTime.UtcNow;

        target.v = source.v;
        target.c = source.c;
        target.t = source.t;

        // Always copies exactly settings.d() bytes, whatever the arrays' lengths.
        System.Buffer.BlockCopy(source.d, 0, target.d, 0, this.settings.d());
    }

    /// <summary>
    /// Strong references here stop blocks that weakBlocks holds only weakly from being collected. A
    /// block already in the ring stays put; otherwise it takes the slot at recentIndex, so with
    /// three slots the fourth distinct block overwrites the first.
    /// </summary>
    private void KeepAlive(object block) {
        for (int i = 0; i < this.recentBlocks.Length; i++) {
            if (object.ReferenceEquals(this.recentBlocks[i], block)) {
                return;
            }
        }

        this.recentBlocks[this.recentIndex] = block;

        this.recentIndex++;
        if (this.recentIndex == this.recentBlocks.Length) {
            this.recentIndex = 0;
        }
    }

    private void PurgeDeadReferences() {
        // Rebuilds only at the threshold, then sets the next one to twice the live count with a
        // floor of 10: 12 live blocks give 24, and 3 give 10.
        if (this.weakBlocks.Count >= this.purgeThreshold) {
            var newList = new System.Collections.Generic.Dictionary<int, System.WeakReference>();

            foreach (var item in this.weakBlocks) {
                if (item.Value.IsAlive) {
                    newList.Add(item.Key, item.Value);
                }
            }

            this.weakBlocks = newList;
            this.purgeThreshold = System.Math.Max(newList.Count * 2, 10);
        }
    }

    public void PutWeakBlock(int key, byte[] data, int offset, int count, bool isPartial) {
        this.EnsureInitialized();

        lock (this.weakLock) {
            System.WeakReference wr;
            CachedBuffer ca = null;
            if (this.weakBlocks.TryGetValue(key, out wr)) {
                ca = wr.Target as CachedBuffer;
            }

            // A live block is replaced only by a longer copy. A shorter or equal one, along with
            // its partial flag, is ignored.
            if (ca != null) {
                if (ca.payload.Length < count) {
                    ca.Assign(data, offset, count, isPartial);
                }
            } else {
                // Dead references are pruned only when a new block is added.
                this.PurgeDeadReferences();

                ca = new CachedBuffer(data, offset, count, isPartial);

                this.weakBlocks[key] = new System.WeakReference(ca);
            }

            this.KeepAlive(ca);
        }
    }

    public bool TryGetBlock(int key, byte[] buffer, int offset, int count, out int copied) {
        copied = 0;

        if (!this.initialized)
            return false;

        lock (this.weakLock) {
            System.WeakReference wr;
            if (!this.weakBlocks.TryGetValue(key, out wr)) {
                return false;
            }

            var ca = wr.Target as CachedBuffer;
            if (ca == null) {
                return false;
            }

            int actualBufferLength = ca.payload.Length;
            // A request no longer than the stored block copies count bytes. A longer request
            // succeeds only for a partial block and copies what is stored: 100 stored and 150
            // asked gives 100 copied.
            copied = count;
            if (actualBufferLength < count) {
                if (!ca.isPartial) {
                    return false;
                }

                copied = actualBufferLength;
            }

            System.Buffer.BlockCopy(ca.payload, 0, buffer, offset, copied);

            this.KeepAlive(ca);

            return true;
        }
    }

    private sealed class CachedBuffer {
        public byte[] payload;
        public bool isPartial;

        public CachedBuffer() { }

        public CachedBuffer(byte[] source, int offset, int count, bool partial) {
            this.Assign(source, offset, count, partial);
        }

        public void Assign(byte[] source, int offset, int count, bool partial) {
            // The payload is a fresh array exactly count bytes long, so its length records how
            // much was stored.
            this.payload = new byte[count];
            System.Buffer.BlockCopy(source, offset, this.payload, 0, count);

            this.isPartial = partial;
        }
    }
}
