/// <summary>
/// Loads a SearchIndex5 from the string and copies its settings and document paths into a new
/// SearchIndexContext; HasMore always returns true and IsEnd false.
/// </summary>
internal sealed class PatternMatcher : IBlockReader
{
    public bool HasMore() => true;

    public bool IsEnd() => false;

    public SearchIndexContext ReadBlock(string _data)
    {
        SearchIndex5 value = SearchIndex5.Load(_data);
        var effectFunction = new SearchIndexContext();
        effectFunction.SetIndexSettings(value.GetSettings());
        effectFunction.SetEntries(value.GetDocumentPaths());
        return effectFunction;
    }
}
