/// <summary>
/// Creates image definition entities.
/// </summary>
[Label]
internal sealed class ElementFactory : IPageSource
{
    /// <summary>
    /// Creates a new entity.
    /// </summary>
    /// <returns>The <see cref="CadEntity8"/></returns>
    public CadEntity8 GetPage()
    {
        // Each call returns a new instance.
        return new EldeTixDefEntity();
    }
}
