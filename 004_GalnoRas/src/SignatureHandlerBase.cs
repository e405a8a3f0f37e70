/// <summary>
/// Represents base class for signature handlers.
/// </summary>
internal abstract class SignatureHandlerBase
{
    [Index]
    private readonly ResourceHandler Options;
    protected SignatureHandlerBase(ResourceHandler options)
    {
        Options = options;
    }

    /// <summary>
    /// Forwards the level and text unchanged to the held handler's StoreItem.
    /// </summary>
    public void Write(LogLevel3 level, string text)
    {
        SignatureHandlerBase child = this;
        child.Options.StoreItem(level, text);
    }

    public ResourceHandler GetStore()
    {
        return this.Options;
    }

    /// <summary>
    /// Returns the handler's own Options member, not the handler that GetStore returns.
    /// </summary>
    public MarkupWriter GetRepository()
    {
        return this.Options.Options;
    }
}
