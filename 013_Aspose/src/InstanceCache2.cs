/*
 * Hands out one InstanceEntry per distinct QualitySettings key, creating it on first request and
 * returning the same object afterward. One lock covers both the lazy dictionary creation and each
 * lookup-or-insert, so concurrent callers with equal settings share one entry.
 */
using System;
using System.Collections.Generic;

internal sealed class InstanceCache2
{
    private Dictionary<QualitySettings, InstanceEntry> dictionary = null;

    private object syncObject = new object();

    public InstanceCache2()
        : base()
    {
    }

    internal InstanceEntry GetOrCreate(QualitySettings settings)
    {
        if (settings == null)
        {
            throw new ArgumentNullException();
        }

        lock (this.syncObject)
        {
            if (this.dictionary == null)
            {
                this.dictionary = new Dictionary<QualitySettings, InstanceEntry>();
            }

            InstanceEntry entry;
            // Key matching uses QualitySettings' Equals and GetHashCode, and entries are never
            // removed.
            if (!this.dictionary.TryGetValue(settings, out entry))
            {
                entry = new InstanceEntry(settings);
                this.dictionary[settings] = entry;
            }

            return entry;
        }
    }
}
