/// <summary>
/// Blends a channel after adding the source to the destination, saturating at 255.
/// </summary>
internal sealed class SaturatingAddPixel : PixelBlender3
{
    public override byte BlendChannel(byte destination, byte source, byte alpha, byte sourceAlpha, byte destinationAlpha)
    {
        // The sum clamps at 255: 200 + 100 gives 255 instead of wrapping to 44.
        byte sum = (byte)(destination + source > 255 ? 255 : destination + source);
        return MixChannels(destination, sum, alpha);
    }
}
