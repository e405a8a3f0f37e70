/// <summary>
/// Represents a node composed of two style definitions.
/// </summary>
internal abstract class CompositeNode2 : ResourceReferenceBase
{
    /// <summary>
    /// The first node.
    /// </summary>
    private StyleDefinition first;

    /// <summary>
    /// The second node.
    /// </summary>
    private StyleDefinition second;

    protected CompositeNode2(StyleDefinition first, StyleDefinition second)
    {
        this.first = first;
        this.second = second;
    }

    /// <summary>
    /// Gets the first node.
    /// </summary>
    /// <returns>The first node.</returns>
    protected StyleDefinition GetFirstNode()
    {
        return this.first;
    }

    /// <summary>
    /// Gets the second node.
    /// </summary>
    /// <returns>The second node.</returns>
    protected StyleDefinition GetSecondNode()
    {
        return this.second;
    }

    /// <summary>
    /// Gets the order as the sum of the orders of both nodes.
    /// </summary>
    /// <returns>The order.</returns>
    public override int GetOrder()
    {
        // Both nodes must be non-null, and the order is the sum of theirs.
        return GetFirstNode().GetOrder() + GetSecondNode().GetOrder();
    }

    /// <summary>
    /// The style is applied to this node first, then to both children. Each child must be a
    /// ResourceReferenceBase or the cast throws.
    /// </summary>
    public override void SetStyle(CssRuleBase _s)
    {
        base.SetStyle(_s);
        ((ResourceReferenceBase)(object)GetFirstNode()).SetStyle(_s);
        ((ResourceReferenceBase)(object)GetSecondNode()).SetStyle(_s);
    }
}
