/// <summary>
/// Group entity that exposes its child elements.
/// </summary>
internal sealed class CompositeNodeGroup : ContentBlock, ICompositeNode, IMeshElement, IContextFactory, IChildProvider
{
    #region Fields

    /// <summary>
    /// Child elements.
    /// </summary>
    private IMeshElement[] children;

    #endregion

    #region Methods

    /// <summary>
    /// Gets the child elements.
    /// </summary>
    /// <returns>The child elements.</returns>
    public IMeshElement[] GetChildren()
    {
        return this.children;
    }

    /// <summary>
    /// Reads the value from the lookup.
    /// </summary>
    /// <param name="scope">Context scope.</param>
    /// <param name="lookup">Value lookup.</param>
    /// <returns>The value read.</returns>
    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        // Two more than the value found in the lookup under scope with argument 2; with a lookup
        // value of 5 this gives 7.
        return 2 + lookup.GetIntValue(scope, 2);
    }

    #endregion
}
