internal sealed partial class NumericNode : Transformer
{
    internal override int GetLevel()
    {
        return 5;
    }

    /// <summary>
    /// Copies only another NumericNode, carrying over its weight and count. Any other Transformer,
    /// including null, yields false with a null result.
    /// </summary>
    protected override bool TryCreate(Transformer source, out Transformer result)
    {
        result = null;
        if (!(source is NumericNode node))
        {
            return false;
        }
        result = new NumericNode(node.GetWeight(), node.GetCount());
        return true;
    }

    /// <summary>
    /// Declines every level other than GetLevel's fixed 5, so a request for level 4 returns false
    /// with a null result.
    /// </summary>
    protected override bool TryCreate(int level, double weight, int count, out Transformer result)
    {
        result = null;
        if (level != GetLevel())
        {
            return false;
        }
        result = new NumericNode(weight, count);
        return true;
    }
}
