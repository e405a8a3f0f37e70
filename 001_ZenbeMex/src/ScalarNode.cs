/// <summary>
/// Layout element holding a single numeric amount.
/// </summary>
internal sealed class ScalarNode : LayoutElement
{
    /// <summary>
    /// Backing store for GetAmount and SetAmount; it starts at 0.
    /// </summary>
    private double mFieldWidth;

    public ScalarNode()
    {
    }

    internal override NodeKind6 GetKind()
    {
        return NodeKind6.Scalar;
    }

    public override bool Equals(object obj)
    {
        // The base comparison must hold first. Only then is obj cast and the amounts compared with
        // MathUtil.IsEqual rather than ==.
        if (!base.Equals(obj))
            return false;
        
        return MathUtil.IsEqual(((ScalarNode)obj).GetAmount(), GetAmount());
    }

    public override int GetHashCode()
    {
        // XORs the base hash with the hash of the exact stored amount.
        return base.GetHashCode() ^ GetAmount().GetHashCode();
    }

    internal double GetAmount()
    {
        return mFieldWidth;
    }

    internal void SetAmount(double value)
    {
        mFieldWidth = value;
    }
}
