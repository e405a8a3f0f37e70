/*
 * Holds a chart table plus a derived table built from it, and reuses the derived one while the
 * source's bfml version equals the version recorded at caching time. BuildTable turns each series
 * into one entry whose values are joined by a separator, then caches the result. Setting the
 * source through SetTable or SetRawTable drops the cache. Copy calls abwx on both blocks and keeps
 * the cached one only if it is still valid.
 */
using System.Text;

internal sealed class TableCache
{
    private ChartFormulaBlock rawTable;
    private ChartFormulaBlock cachedTable;
    private int cachedVersion;

    public TableCache()
    {
    }

    internal TableCache Copy()
    {
        // MemberwiseClone also copies cachedVersion; both block fields are then replaced or
        // cleared below.
        TableCache copy = (TableCache)MemberwiseClone();
        if (this.rawTable != null)
        {
            copy.rawTable = this.rawTable.abwx();
        }
        // CacheTable rereads the version from the copy's own table, so the copy starts consistent
        // with it.
        if (this.IsCacheValid())
        {
            copy.CacheTable(this.cachedTable.abwx());
        }
        else
        {
            copy.cachedTable = null;
        }
        return copy;
    }

    internal ChartCacheTable BuildTable()
    {
        // Only tables of kind eke are built; a missing table or any other kind gives null.
        if (this.GetTable() == null || this.GetTable().bfmk() != EntryKind2.eke)
        {
            return null;
        }
        if (this.IsCacheValid())
        {
            return this.cachedTable.abxc();
        }
        ChartCacheTable table = new ChartCacheTable(EntryKind2.bcnn);
        foreach (SingleLevelSeriesValues series in this.GetTable())
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            bool first = true;
            // Values a, b, c become a, separator, b, separator, c; a series with no values gives
            // an empty string.
            foreach (System.String value in series.clbt())
            {
                if (!first)
                {
                    builder.Append(StringTable2.Lookup(-2076937034));
                }
                first = false;
                builder.Append(value);
            }
            table.bfly(new NamedEntry(series.bcnc(), builder.ToString()));
        }
        this.CacheTable(new ChartFormulaBlock(table));
        return table;
    }

    private bool IsCacheValid()
    {
        return this.cachedTable != null && this.GetTable() != null && this.cachedVersion == this.GetTable().bfml();
    }

    internal ChartCacheTable GetTable()
    {
        if (this.rawTable == null)
        {
            return null;
        }
        return this.rawTable.abxc();
    }

    internal void SetTable(ChartCacheTable table)
    {
        this.SetRawTable(table != null ? new ChartFormulaBlock(table) : null);
    }

    internal ChartFormulaBlock GetRawTable()
    {
        return this.rawTable;
    }

    internal void SetRawTable(ChartFormulaBlock block)
    {
        this.rawTable = block;
        this.cachedTable = null;
    }

    internal ChartFormulaBlock GetCachedTable()
    {
        return this.cachedTable;
    }

    internal void CacheTable(ChartFormulaBlock block)
    {
        // Needs a raw table to be set, since the version is read from it.
        this.cachedVersion = GetTable().bfml();
        this.cachedTable = block;
    }
}
