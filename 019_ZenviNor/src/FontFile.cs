/*
 * Exposes a resource catalog's data as byte-array stream sources. The root entry's payload is
 * wrapped once, at construction, and CreateSource returns that same source every time. Indexed
 * records are wrapped only when first requested and are then kept in a cache keyed by index.
 */
using System;
using System.Collections;

#nullable disable

/// <summary>
/// Provides cached stream sources for a resource catalog and its indexed records.
/// </summary>
internal sealed class FontFile : SceneNode2
{
    #region containers

    private ResourceCatalog catalog;
    private StreamSourceBase source;

    private Hashtable cache;
    private Hashtable indexMap;

    #endregion

    #region constructor

    public FontFile(ResourceCatalog skin, DocumentSession model, ReportContext context)
        : base(null, model, context)
    {
        this.catalog = skin;

        // The root is cast to FlaggedEntry, so construction throws InvalidCastException if the
        // catalog's root is any other entry type.
        this.source = new ByteArrayStreamSource(((ResourceCatalog.FlaggedEntry)skin.GetRoot()).GetPayload());

        // The capacity matches the index map's size, since at most one source is cached per
        // indexed record.
        this.cache = new Hashtable(skin.GetIndexMap().Count);

        this.indexMap = skin.GetIndexMap();
    }

    #endregion

    #region API

    /// <summary>
    /// Gets the source of the root entry.
    /// </summary>
    /// <returns>
    /// The <see cref="StreamSourceBase" />.
    /// </returns>
    public override StreamSourceBase CreateSource()
    {
        return this.source;
    }

    public override StreamSourceBase CreateSourceAt(int index)
    {
        var joint = (StreamSourceBase)cache[index];

        if (joint == null)
        {
            // An index that is missing from the map yields null and nothing is cached for it, so
            // each later call for that index checks the map again.
            if (indexMap.ContainsKey(index))
            {
                joint = new ByteArrayStreamSource(((ResourceCatalog.IndexedRecord)indexMap[index]).GetData());
                cache[index] = joint;
            }
            else
            {
                joint = null;
            }
        }

        return joint;
    }
    #endregion
}
