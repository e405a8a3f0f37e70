// ReSharper disable CheckNamespace

/// <summary>
/// Reads the settings and indexed paths of a stored search index.
/// </summary>
internal sealed class ValueSetFactory : IBlockReader {
    /// <summary>
    /// This reader never signals an end: HasMore is always true and IsEnd is always false.
    /// </summary>
    public bool HasMore() {
        return true;
    }

    public bool IsEnd() {
        return false;
    }

    /// <summary>
    /// Opens the index again on every call and returns a new context holding its settings and
    /// indexed paths.
    /// </summary>
    public SearchIndexContext ReadBlock(string path) {
        SearchIndex index = SearchIndex.Open(path);
        SearchIndexContext context = new SearchIndexContext();
        context.SetIndexSettings(index.GetSettings());
        context.SetEntries(index.GetIndexedPaths());
        return context;
    }
}
