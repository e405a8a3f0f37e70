internal sealed partial class FixedIndexScalarNode : ScalarNode
{
    private readonly double weight;

    internal FixedIndexScalarNode(double weight)
    {
        this.weight = weight;
    }

    /// <summary>
    /// Always 3, so TryGetChild succeeds only for index 3.
    /// </summary>
    internal override int GetIndex()
    {
        return 3;
    }

    internal override double GetWeight()
    {
        return this.weight;
    }

    internal static FixedIndexScalarNode CreateDefault()
    {
        return new FixedIndexScalarNode();
    }

    /// <summary>
    /// Any other index returns false with child null; a match yields a new node carrying the
    /// supplied weight, not this node's weight.
    /// </summary>
    internal override bool TryGetChild(int index, double weight, out ScalarNode child)
    {
        child = null;
        if (index != this.GetIndex())
        {
            return false;
        }

        child = new FixedIndexScalarNode(weight);
        return true;
    }
}
