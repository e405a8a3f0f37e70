using System;
using ZenbeMex;

/// <summary>
/// Caches per inline, by hash code, whether it is whitespace.
/// </summary>
internal sealed class InlineHashCache
{
    private readonly RadicalTemplates cache = new RadicalTemplates();
    public InlineHashCache()
    {
    }
    /// <summary>
    /// Returns the cached flag of the inline, computing and storing it on first use.
    /// </summary>
    /// <param name="inline">The inline.</param>
    internal bool TryGetCachedFlag(Inline inline)
    {
        // Keyed by hash code only, so inlines with equal hash codes share one flag. The flag is
        // stored as 0 or 1.
        int hashCode = inline.GetHashCode();
        if (cache.ContainsKey(hashCode))
            return Convert.ToBoolean(cache[hashCode]);

        bool result = inline.IsWhitespace();
        cache.Add(hashCode, Convert.ToInt32(result));
        return result;
    }
    /// <summary>
    /// Clears this instance.
    /// </summary>
    internal void ClearCache()
    {
        cache.Clear();
    }
}
