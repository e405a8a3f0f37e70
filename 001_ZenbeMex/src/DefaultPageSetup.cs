/// <summary>
/// Fixes the base layout's constructor arguments and creates a TwelveBitPacker bound to this
/// instance.
/// </summary>
internal sealed class DefaultPageSetup : BorderedLayoutBase
{
    public DefaultPageSetup()
        : base(1229, 12, 32, 32, 32)
    {
    }

    internal override BitRotator CreateCodec()
    {
        return new TwelveBitPacker(this);
    }
}
