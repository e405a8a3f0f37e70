/// <summary>
/// Blends channels with the third and fifth arguments swapped, and picks colours by comparing
/// luminance.
/// </summary>
internal sealed class PixelMixer : PixelBlender3
{
    public override byte BlendChannel(byte first, byte second, byte third, byte fourth, byte fifth)
    {
        return MixChannels(first, second, fourth, fifth, third);
    }

    public override int SelectColor(int u, int v, byte level)
    {
        float f = ColorMath.ToLumaFromArgb(u);
        // The base choice is used only when v is darker than u; with equal or higher luma, u is
        // returned unchanged.
        if (ColorMath.ToLumaFromArgb(v) < f)
        {
            return base.SelectColor(u, v, level);
        }
        else
        {
            return u;
        }
    }
}
