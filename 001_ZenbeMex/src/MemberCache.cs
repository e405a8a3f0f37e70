internal sealed partial class MemberCache {
    /// <summary>
    /// Holds per-module entries and per-member caches, each keyed by its reflection object; each
    /// dictionary keeps one entry per distinct key.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<System.Reflection.Module, MemberCache.ModuleEntry> modules = new System.Collections.Generic.Dictionary<System.Reflection.Module, MemberCache.ModuleEntry>();
    private readonly System.Collections.Generic.Dictionary<System.Reflection.MemberInfo, MemberInfoCache> members = new System.Collections.Generic.Dictionary<System.Reflection.MemberInfo, MemberInfoCache>();
    public MemberCache() {
    }
    /// <summary>
    /// Wraps any object as a key value; as a readonly struct, it cannot change its value after
    /// construction.
    /// </summary>
    private readonly struct CacheKey {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly object value;
        public CacheKey(object value) {
            this.value = value;
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly object Sentinel = (byte)0;
    }
}
