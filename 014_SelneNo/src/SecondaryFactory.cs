/// <summary>
/// Creates image metadata elements.
/// </summary>
[TagAttribute]
internal sealed class SecondaryFactory : IHasTransformer
{
    /// <summary>
    /// Returns a new image metadata element.
    /// </summary>
    /// <returns>The new element.</returns>
    public StyledElement GetTransformer()
    {
        // A new element on each call; nothing is shared between callers.
        return new ImageMetadata2();
    }
}
