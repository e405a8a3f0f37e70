/// <summary>
/// Applies overlay per channel, multiplying dark backdrops (under 128) with the source and
/// screening lighter ones, then mixing by alpha; backdrop 64 and source 200 give 64 * 200 &gt;&gt;
/// 7 = 100.
/// </summary>
internal sealed class OverlayBlender : PixelBlender3
{
    public override byte BlendChannel(byte backdrop, byte source, byte alpha, byte sourceAlpha, byte backdropAlpha)
    {
        byte result = source;
        if (backdrop < 128)
        {
            result = (byte)(backdrop * result >> 7);
        }
        else
        {
            result = (byte)(255 - ((255 - backdrop) * (255 - result) >> 7));
        }

        return MixChannels(backdrop, result, alpha);
    }
}
