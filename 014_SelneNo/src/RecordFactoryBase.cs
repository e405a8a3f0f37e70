/// <summary>
/// Maps a node's depth to a NumericValue built from the node's weight plus a code: depth 31 gives
/// 14, 32 gives 15 and 23 gives 2, while any other depth throws.
/// </summary>
internal abstract class RecordFactoryBase : PropertyRule
{
    protected RecordFactoryBase()
    {
    }

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
    {
        switch (node.GetDepth())
        {
            case 31:
                return new NumericValue(node.GetWeight(), 14);
            case 32:
                return new NumericValue(node.GetWeight(), 15);
            case 23:
                return new NumericValue(node.GetWeight(), 2);
            default:
                throw ErrorFactory.azbe(node.GetDepth());
        }
    }
}
