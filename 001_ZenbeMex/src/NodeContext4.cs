/// <summary>
/// Helper for layout classes, pairs a <see cref="LayoutNode2"/> node with its <see cref="LayoutState3"/> state.
/// </summary>
internal sealed class NodeContext4 : object
{
    #region Fields, constants, constructors

    /// <summary>
    /// Layout node.
    /// </summary>
    private readonly LayoutNode2 node;

    /// <summary>
    /// Layout state.
    /// </summary>
    private readonly LayoutState3 context;

    /// <summary>
    /// Both values are stored as given, without checks.
    /// </summary>
    internal NodeContext4(LayoutNode2 d, LayoutState3 e)
    {
        node = d;
        context = e;
    }
    #endregion

    #region Methods
    internal LayoutNode2 GetNode()
    {
        return node;
    }

    /// <summary>
    /// Gets the layout state that belongs to the node.
    /// </summary>
    internal LayoutState3 GetContext()
    {
        return context;
    }
    #endregion
}
