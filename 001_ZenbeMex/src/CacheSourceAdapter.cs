/// <summary>
/// Presents a CacheSettings object as a CacheEntryBase, reading the page limit and enabled flag
/// from it on every access.
/// </summary>
internal sealed class CacheSourceAdapter : CacheEntryBase { private readonly CacheSettings source; private readonly int capacity;
/// <summary>
/// Capacity is read from czpv only once, here, so later results of czpv never reach Capacity.
/// </summary>
internal CacheSourceAdapter(CacheSettings e) { source = e; capacity = e.czpv(); }
internal CacheSettings GetSource() { return source; }
internal override int PageLimit { get { return GetSource().dqqz; } }
internal override int Capacity { get { return capacity; } }
internal override bool IsEnabled { get { return GetSource().dqre; } } }
