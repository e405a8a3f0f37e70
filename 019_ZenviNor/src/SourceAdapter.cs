/// <summary>
/// Adapts an element handler to a content source.
/// </summary>
[StringValue]
internal sealed class SourceAdapter : IContentSource
{
    #region Constructors

    /// <summary>
    /// Private constructor, so the Wrap methods are the only way to create an adapter.
    /// </summary>
    private SourceAdapter(ElementHandler2 handler)
    {
        this.SetState(handler);
    }

    #endregion Constructors

    #region Public Properties
    /// <summary>
    /// gets the handler
    /// </summary>
    public ElementHandler2 GetState()
    {
        return this.handler;
    }

    private void SetState(ElementHandler2 value)
    {
        this.handler = value;
    }
    #endregion Public Properties

    #region Internal Methods
    /// <summary>
    /// wraps the handler into a root provider
    /// </summary>
    /// <param name="key"></param>
    /// <param name="handler"></param>
    /// <returns></returns>
    internal static IRootProvider Wrap(int key, ElementHandler2 handler)
    {
        // A null handler yields no provider rather than an exception, so callers must handle a
        // null result.
        if (handler == null)
        {
            return null;
        }

        SourceAdapter adapter = new SourceAdapter(handler);
        return PathRasterizer2.Create(key, adapter);
    }

    /// <summary>
    /// wraps the handler of the provider into a new root provider
    /// </summary>
    /// <param name="key"></param>
    /// <param name="provider"></param>
    /// <returns></returns>
    internal static IRootProvider Wrap(int key, IRootProvider provider)
    {
        // Both a missing provider and a provider whose inner object is null give null, before that
        // inner object is used.
        if (provider == null || provider.__n8efdc00a27608decc9967129() == null)
        {
            return null;
        }

        // Only the handler taken from the provider is kept. The provider itself is not retained.
        SourceAdapter adapter = new SourceAdapter(provider.__n8efdc00a27608decc9967129().ecwd());
        return PathRasterizer2.Create(key, adapter);
    }

    #endregion Internal Methods

    #region Private Fields

    private ElementHandler2 handler;
    #endregion Private Fields

}
