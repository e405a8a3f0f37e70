/// <summary>
/// Computes a screen blend of a source and a backdrop channel.
/// </summary>
internal sealed class ScreenBlendMode : AlphaBlender
{
    public ScreenBlendMode() : base(BlendMode.Screen)
    {
    }

    public override byte BlendChannel(byte source, byte backdrop, byte alpha, byte antialias, byte opacity)
    {
        // For example, source 200 and backdrop 100 give 255 - ((55 * 155) >> 8) = 222.
        byte multipliedOpacity = (byte)(255 - (((255 - source) * (255 - backdrop)) >> 8));
        return LerpChannel(source, multipliedOpacity, alpha);
    }
}
