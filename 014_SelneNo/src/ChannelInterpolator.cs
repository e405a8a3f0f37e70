/// <summary>
/// BlendChannel passes its five bytes as ints to MixChannels, with the third byte moved to last
/// place. Eval returns value unchanged when mulNew is zero. Otherwise it saturates mulNew by the
/// chroma range of value, shifts it by the luma of value, and hands the result to the base Eval.
/// </summary>
internal sealed class ChannelInterpolator : PixelBlender3
{
    public override byte BlendChannel(byte first, byte second, byte third, byte fourth, byte fifth)
    {
        return MixChannels((int)first, (int)second, (int)fourth, (int)fifth, (int)third);
    }

    public override int Eval(int value, int mulNew, byte buildFP)
    {
        if (mulNew != 0)
        {
            float luma = ColorMath.ToLumaFromArgb(value);
            byte chromaRange = ColorMath.ChromaRangeFromArgb(value);
            var saturated = ColorMath.AdjustSaturation(mulNew, chromaRange);
            int shifted = ColorMath.ShiftLuminance(saturated, luma);
            return base.Eval(value, shifted, buildFP);
        }

        return value;
    }
}
