namespace ZenbeMex;

/// <summary>
/// A layout node that passes a numeric value on to the settings of its target.
/// </summary>
internal sealed class SizeValueNode : LayoutNodeBase
{
    public SizeValueNode(NodeOwner owner) : base(NodeKind.Size, owner)
    {
    }

    /// <summary>
    /// Forwards the value unchanged to the target's settings; this node keeps no copy.
    /// </summary>
    internal override void ApplyValue(float value)
    {
        this.GetTarget().GetSettings().SetValue(value);
    }
}
