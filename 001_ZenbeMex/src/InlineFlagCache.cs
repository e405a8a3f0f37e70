/*
 * Remembers the result of ffyi for each inline, keyed by its hash code and stored as an int, so
 * repeat calls for that key skip ffyi.
 */
using System;

internal sealed class InlineFlagCache
{
    private readonly ChangeList cache = new ChangeList();

    public InlineFlagCache() { }

    internal bool GetCachedFlag(ZenbeMex.Inline inline)
    {
        int key = inline.GetHashCode();
        if (cache.evlx(key))
        {
            return Convert.ToBoolean(cache[key]);
        }
        bool flag = inline.ffyi();
        cache.Set(key, Convert.ToInt32(flag));
        return flag;
    }

    internal void ClearCache()
    {
        cache.evlw();
    }
}
