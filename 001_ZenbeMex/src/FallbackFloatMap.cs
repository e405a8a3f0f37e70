/*
 * Wraps a read-only dictionary keyed by long so that absent keys read as a fixed fallback float
 * instead of throwing. IsSet reports whether any entries exist, and the constructor rejects a null
 * dictionary.
 */
using System;
using System.Collections.Generic;

internal sealed class FallbackFloatMap : IFloatSource
{
    public FallbackFloatMap(System.Collections.Generic.IReadOnlyDictionary<long, float> values, float fallbackValue = 0)
    {
        this.values = values ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077087140));
        this.fallbackValue = fallbackValue;
    }

    [System.Runtime.CompilerServices.SpecialName]

    public bool IsSet()
    {
        return values.Count > 0;
    }

    public float ReadValue(long key)
    {
        // The fallback given to the constructor, 0 by default, is returned for missing keys.
        if (!values.ContainsKey(key))
        {
            return fallbackValue;
        }

        return values[key];
    }

    private readonly System.Collections.Generic.IReadOnlyDictionary<long, float> values;
    private readonly float fallbackValue;
}
