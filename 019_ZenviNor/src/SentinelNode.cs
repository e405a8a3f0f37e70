internal sealed partial class SentinelNode : Transformer
{
    /// <summary>
    /// Level -2 is the value the level-based TryCreate must match before it builds a node.
    /// </summary>
    internal override int GetLevel()
    {
        return -2;
    }

    /// <summary>
    /// Copies weight and count only from another SentinelNode, and any other source leaves result
    /// null and returns false.
    /// </summary>
    protected override bool TryCreate(Transformer source, out Transformer result)
    {
        result = null;
        var other = source as SentinelNode;
        if (other == null)
        {
            return false;
        }

        result = new SentinelNode(other.GetWeight(), other.GetCount());
        return true;
    }

    protected override bool TryCreate(int level, double weight, int count, out Transformer result)
    {
        result = null;
        if (level != GetLevel())
        {
            return false;
        }

        result = new SentinelNode(weight, count);
        return true;
    }
}
