/// <summary>
/// Block reader that always reports more input and never reports the end. ReadBlock loads
/// search-index info from path and copies its settings and stop words into a new context.
/// </summary>
internal sealed class TokenizingRule : IBlockReader
{
    public bool HasMore
    {
        get { return true; }
    }

    public bool IsEnd
    {
        get { return false; }
    }

    public SearchIndexContext ReadBlock(string path)
    {
        SearchIndexInfo info = SearchIndexInfo.Load(path);
        SearchIndexContext context = new SearchIndexContext();
        context.SetIndexSettings(info.GetSettings());
        context.SetEntries(info.GetStopWords());
        return context;
    }
}
