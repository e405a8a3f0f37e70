/// <summary>
/// A layout block with fixed base settings whose encoder is a LayoutEngine bound to this instance.
/// </summary>
internal sealed class DefaultLayoutStyle : LayoutBlockBase
{
    public DefaultLayoutStyle()
        : base(1229, 12, 32, 32, 32)
    {
    }

    internal override Encoder CreateEncoder()
    {
        return new LayoutEngine(this);
    }
}
