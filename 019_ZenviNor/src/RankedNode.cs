internal sealed partial class RankedNode : TypeDescriptor3
{
    private readonly int kind;

    /// <summary>
    /// Every new node starts with all three components at zero.
    /// </summary>
    internal RankedNode(int baseValue, int kind) : base(baseValue)
    {
        this.kind = kind;
        SetComponents(0, 0, 0);
    }

    internal override int GetKind()
    {
        return kind;
    }

    /// <summary>
    /// Kinds below 8 return false with a null descriptor. Kind 8 or more builds a node from
    /// baseValue and kind.
    /// </summary>
    protected override bool TryCreate(int kind, int baseValue, out TypeDescriptor3 descriptor)
    {
        descriptor = null;
        if (kind < 8)
        {
            return false;
        }

        descriptor = new RankedNode(baseValue, kind);
        return true;
    }

    internal override TypeDescriptor3 Clone()
    {
        // Passes the three components and the weight to a four-argument constructor, so the copy
        // keeps the current component values.
        return new RankedNode(componentOne, componentTwo, componentThree, weight);
    }
}
