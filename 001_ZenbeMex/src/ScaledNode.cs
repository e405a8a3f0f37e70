/// <summary>
/// Represents a node that carries a scale value.
/// </summary>
internal sealed class ScaledNode : ElementNode3
{
    public ScaledNode()
    {
    }

    internal override NodeKind3 GetKind() => NodeKind3.Scaled;

    /// <summary>
    /// Checks whether the nodes are same.
    /// </summary>
    public override bool Equals(object obj)
    {
        // Scale is compared with MathUtil.AreEqual only after the base comparison succeeds.
        if (!base.Equals(obj))
            return false;

        return MathUtil.AreEqual(((ScaledNode)obj).GetScale(), GetScale());
    }

    /// <summary>
    /// Calculates hash code.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode() ^ GetScale().GetHashCode();

    /// <summary>
    /// Gets the scale.
    /// </summary>
    internal double GetScale() => m_interval;

    /// <summary>
    /// Sets the scale.
    /// </summary>
    internal void SetScale(double value) => m_interval = value;

    /// <summary>
    /// Backing field for GetScale and SetScale.
    /// </summary>
    private double m_interval;
}
