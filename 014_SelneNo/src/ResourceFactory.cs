[TagAttribute]
internal sealed class ResourceFactory : IHasTransformer
{
    /// <summary>
    /// Creates a new image element.
    /// </summary>
    /// <returns>The created element.</returns>
    public StyledElement GetTransformer()
    {
        // A new ImageObject is created on each call, and none is shared.
        return new ImageObject();
    }
}
