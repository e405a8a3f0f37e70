/// <summary>
/// Blends a channel in normal mode, passing value1 to ComposeAlpha last instead of first.
/// </summary>
internal sealed class AlphaBlender2 : AlphaBlender
{
/* Constructors */
    public AlphaBlender2() : base(BlendMode.Normal)
    {
    }

/* Methods */
    public override byte BlendChannel(byte color1, byte color2, byte value1, byte value2, byte value3)
    {
        return this.ComposeAlpha(color1, color2, value2, value3, value1);
    }
}
