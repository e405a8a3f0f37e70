using System.Collections.Generic;
using GalnoRas.Search;

/// <summary>
/// Search index settings.
/// </summary>
internal sealed class SearchIndexContext
{
    private IndexSettings indexSettings;

    /// <summary>
    /// Gets the search IndexSettings.
    /// </summary>
    public IndexSettings GetIndexSettings()
    {
        return indexSettings;
    }

    /// <summary>
    /// Sets the search IndexSettings.
    /// </summary>
    /// <param name="value">The search IndexSettings.</param>
    public void SetIndexSettings(IndexSettings value)
    {
        indexSettings = value;
    }

    private List<string> entries;

    /// <summary>
    /// Gets the list of entries.
    /// </summary>
    public List<string> GetEntries()
    {
        // The stored list itself is returned, so changes a caller makes to it show here.
        return entries;
    }

    /// <summary>
    /// Sets the list of entries.
    /// </summary>
    /// <param name="value">The list of entries.</param>
    public void SetEntries(List<string> value)
    {
        entries = value;
    }

    private string indexPath;

    /// <summary>
    /// Gets the index path.
    /// </summary>
    public string GetIndexPath()
    {
        return indexPath;
    }

    /// <summary>
    /// Sets the index path.
    /// </summary>
    /// <param name="value">The index path.</param>
    public void SetIndexPath(string value)
    {
        indexPath = value;
    }

    private string indexName;

    /// <summary>
    /// Gets the index name.
    /// </summary>
    public string GetIndexName()
    {
        return indexName;
    }

    /// <summary>
    /// Sets the index name.
    /// </summary>
    /// <param name="value">The index name.</param>
    public void SetIndexName(string value)
    {
        indexName = value;
    }
}
