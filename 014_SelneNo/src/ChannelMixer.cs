/// <summary>
/// Passes channel blending to MixChannels with opacity moved to the last argument. For a non-zero
/// reference colour, it shifts the colour to the reference's luma before calling the base method; a
/// zero reference returns the colour unchanged.
/// </summary>
internal sealed class ChannelMixer : PixelBlender3
{
    public override byte BlendChannel(byte source, byte backdrop, byte opacity, byte sourceAlpha, byte backdropAlpha)
    {
        var mixed = this.MixChannels(source, backdrop, sourceAlpha, backdropAlpha, opacity);
        return mixed;
    }

    public override int __nb1429098b517524619e1adef(int color, int reference, byte opacity)
    {
        if (reference != 0)
        {
            var luma = ColorMath.ToLumaFromArgb(reference);
            var shifted = ColorMath.ShiftLuminance(color, luma);
            return base.__nb1429098b517524619e1adef(color, shifted, opacity);
        }

        return color;
    }
}
