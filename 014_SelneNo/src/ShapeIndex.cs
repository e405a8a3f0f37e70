/*
 * Two-level lookup from a marker to the WeightedIndex entries stored under it, keyed by each
 * entry's alrn value.
 */
using System.Collections.Generic;

internal sealed class ShapeIndex : Dictionary<int, Dictionary<int, WeightedIndex>>
{
    #region Methods

    public void Add(int marker, WeightedIndex tag)
    {
        // The inner dictionary is created the first time a marker is used.
        if (!ContainsKey(marker))
        {
            base[marker] = new System.Collections.Generic.Dictionary<int, WeightedIndex>();
        }
        var tags = base[marker];
        // If an entry with the same alrn already exists under this marker, the new one is ignored
        // and the first is kept.
        if (!tags.ContainsKey(tag.alrn))
        {
            tags.Add(tag.alrn, tag);
        }
    }

    #endregion

    #region Properties

#pragma warning disable 1591
    /// <summary>
    /// Gets the <see cref="Dictionary{TKey, TValue}"/> with the specified marker.
    /// </summary>
    /// <value>
    /// The <see cref="Dictionary{TKey, TValue}"/>.
    /// </value>
    /// <param name="marker">The marker.</param>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public Dictionary<int, WeightedIndex> this[int marker]
    {
        get
        {
            // Hides the base indexer, so an unknown marker returns null instead of throwing
            // KeyNotFoundException. There is no setter, so writes must go through Add.
            if (ContainsKey(marker))
            {
                return base[marker];
            }
            return null;
        }
    }
#pragma warning restore 1591

    #endregion
}
