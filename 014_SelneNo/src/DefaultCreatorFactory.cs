/// <summary>
/// Creates the default styled element.
/// </summary>
[TagAttribute]
internal sealed class DefaultCreatorFactory : IHasTransformer
{
    #region Public Methods

    /// <summary>
    /// Creates a new shape group.
    /// </summary>
    /// <returns>The created element.</returns>
    public StyledElement GetTransformer()
    {
        // Each call returns a new ShapeGroup; no instance is shared.
        return new ShapeGroup();
    }

    #endregion
}
