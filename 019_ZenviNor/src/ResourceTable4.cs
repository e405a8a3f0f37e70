/*
 * Maps string keys to Bounds3 entries. GetEntry returns null for a missing key and does not use
 * fallback, which callers read from the public field.
 */
using System;
using System.Collections.Generic;

internal sealed class ResourceTable4
{
    public readonly System.Collections.Generic.Dictionary<System.String, Bounds3> entries;
    public readonly Bounds3 fallback;

    public ResourceTable4(System.Collections.Generic.Dictionary<System.String, Bounds3> entries, Bounds3 fallback)
    {
        this.entries = entries;
        this.fallback = fallback;
    }

    public Bounds3 GetEntry(System.String key)
    {
        // A null key makes ContainsKey throw ArgumentNullException.
        if (this.entries.ContainsKey(key))
        {
            return this.entries[key];
        }

        return null;
    }
}
