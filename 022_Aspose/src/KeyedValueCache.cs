/*
 * Hands out one SegmentCache per EncoderSettings key, creating the dictionary and each entry
 * lazily under a lock, so concurrent callers with equal settings get the same instance.
 */
using System.Collections.Generic;
internal sealed class KeyedValueCache {
private object syncRoot = new object();
private Dictionary<EncoderSettings, SegmentCache> cache;

public KeyedValueCache() : base() {
}

internal SegmentCache GetOrCreate(EncoderSettings settings) {
if (settings == null) {
throw new System.ArgumentNullException();
}
lock (syncRoot) {
if (cache == null) {
cache = new Dictionary<EncoderSettings, SegmentCache>();
}
SegmentCache value;
if (!cache.TryGetValue(settings, out value)) {
value = new SegmentCache(settings);
cache[settings] = value;
}
return value;
}
}
}
