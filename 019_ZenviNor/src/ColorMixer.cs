/*
 * Blends colours in two ways. BlendChannel passes its third argument to MixChannels last, after
 * the fourth and fifth. Blend builds a second colour from ColorConversion2 values of both inputs
 * and hands it to the base blend.
 */
using System;

internal sealed class ColorMixer : ColorBlenderBase2
{
    public override Byte BlendChannel(Byte argb13, Byte argb23, Byte argb33, Byte argb43, Byte argb53)
    {
        return MixChannels(argb13, argb23, argb43, argb53, argb33);
    }

    public override int Blend(int greyIndex, int greyWhiteIndex, Byte indexSetting)
    {
        // A zero second index skips blending entirely and returns the first index unchanged.
        if (greyWhiteIndex != 0)
        {
            var whiteIndex = ColorConversion2.Luminance(greyIndex);
            var whiteIndexR = ColorConversion2.Chroma(greyWhiteIndex);
            var greyRGB = ColorConversion2.ShiftLuminance(ColorConversion2.ScaleChannels(greyIndex, whiteIndexR), whiteIndex);
            return base.Blend(greyIndex, greyRGB, indexSetting);
        }
        return greyIndex;
    }
}
