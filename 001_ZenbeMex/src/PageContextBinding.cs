/// <summary>
/// Counted item bound to a CacheEntryData, given directly or looked up by key in
/// CacheEntryData.Entries. Both constructors pass a count of 0 to the base.
/// </summary>
internal sealed class PageContextBinding : CountedItem {
    private readonly CacheEntryData target;
    public PageContextBinding(RandomSource3 source, CacheEntryData entry) : base(source, 0) {
        target = entry ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077759866));
    }
    public PageContextBinding(RandomSource3 source, ResourceKey2 key) : base(source, 0) {
        if (key == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077759821));
        }
        // An unknown key throws ArgumentException, so the target is never left null.
        if (!CacheEntryData.Entries.TryGetValue(key, out target)) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077759832), StringTable2.Lookup(-2077759801));
        }
    }
    public CacheEntryData GetTarget() {
        return target;
    }
}
