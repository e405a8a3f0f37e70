/// <summary>
/// Resolves a node to a NumericValue holding the node's weight. Depths 28, 29 and 30 are tagged
/// with codes 11, 13 and 12; any other depth throws the error built by ErrorFactory.azbe.
/// </summary>
internal abstract class NumericPropertyRuleBase : PropertyRule
{
    protected NumericPropertyRuleBase()
    {
    }

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
    {
        switch (node.GetDepth())
        {
            case 28:
                return new NumericValue(node.GetWeight(), 11);
            case 29:
                return new NumericValue(node.GetWeight(), 13);
            case 30:
                return new NumericValue(node.GetWeight(), 12);
            default:
                throw ErrorFactory.azbe(node.GetDepth());
        }
    }
}
