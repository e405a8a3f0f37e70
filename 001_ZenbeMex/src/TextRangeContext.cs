/// <summary>
/// Context over a results provider that creates and owns its own ContextStore.
/// </summary>
internal sealed class TextRangeContext : ContextBase
{
    public TextRangeContext(IResultsProvider doc) : base(doc)
    {
        store = new ContextStore();
    }

    private readonly ContextStore store;
}
