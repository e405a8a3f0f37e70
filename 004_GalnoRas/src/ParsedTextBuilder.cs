/// <summary>
/// Parses each text block with StyleParser into a SearchIndexContext, taking the entries from its
/// items and the index path from its name.
/// </summary>
internal sealed class ParsedTextBuilder : IBlockReader
{
    public bool HasMore()
    {
        return true;
    }

    public bool IsEnd()
    {
        return false;
    }

    public SearchIndexContext ReadBlock(string text)
    {
        StyleParser parser = StyleParser.Parse(text);
        SearchIndexContext context = new SearchIndexContext();
        context.SetEntries(parser.GetItems());
        context.SetIndexPath(parser.GetName());
        return context;
    }
}
