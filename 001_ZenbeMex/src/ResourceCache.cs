/*
 * Returns one shared Typeface for each Appearance and creates it on first request. Keys compare
 * with Appearance's own equality, and one lock serializes every lookup and insertion.
 */
using System;
using System.Collections.Generic;

internal sealed class ResourceCache
{
    private Dictionary<Appearance, Typeface> cache;
    private object syncRoot = new object();

    internal Typeface GetOrCreate(Appearance appearance)
    {
        if (appearance == null)
            throw new ArgumentNullException();
        lock (syncRoot)
        {
            // The dictionary is created lazily inside the lock, so concurrent first calls cannot
            // create two dictionaries.
            if (cache == null)
                cache = new Dictionary<Appearance, Typeface>();

            // Checking and inserting under the same lock means concurrent requests for equal
            // appearances get the same Typeface.
            if (!cache.TryGetValue(appearance, out Typeface typeface))
            {
                typeface = new Typeface(appearance);
                cache[appearance] = typeface;
            }
            return typeface;
        }
    }
}
