/// <summary>
/// Blends a channel by first adjusting the second byte against the first: below 128 it becomes
/// max(0, 2·second − (255 − first)), otherwise min(255, first + 2·(second − 128)). Example: first
/// 100 and second 200 give 244. MixChannels then combines the result with alpha and the other
/// inputs.
/// </summary>
internal sealed class SoftLightBlend : PixelBlender3
{
    public override byte BlendChannel(byte redOrHue, byte greenOrSaturation,
        byte blueOrValue, byte alpha, byte colorElementValue)
    {
        if (greenOrSaturation < 128)
        {
            greenOrSaturation = (byte)((int)greenOrSaturation << 1 < (byte.MaxValue - redOrHue) ? 0 : ((int)greenOrSaturation << 1) - (byte.MaxValue - redOrHue));
        }
        else
        {
            greenOrSaturation = (byte)(redOrHue + ((int)greenOrSaturation - 128) * 2 > byte.MaxValue ? byte.MaxValue : redOrHue + ((int)greenOrSaturation - 128) * 2);
        }
        return MixChannels(redOrHue, greenOrSaturation, alpha, colorElementValue, blueOrValue);
    }
}
