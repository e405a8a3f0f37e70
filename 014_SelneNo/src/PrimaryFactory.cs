/// <summary>
/// Creates document settings elements.
/// </summary>
[TagAttribute]
internal sealed class PrimaryFactory : IHasTransformer
{
    /// <summary>
    /// Returns a new document settings element.
    /// </summary>
    /// <returns>The new element.</returns>
    public StyledElement GetTransformer()
    {
        // A new element on each call; nothing is shared between callers.
        return new DocumentSettings();
    }
}
