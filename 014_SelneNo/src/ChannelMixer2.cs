/// <summary>
/// Overrides two PixelBlender3 steps: one passes its channel bytes on with the green and red
/// arguments swapped, the other reworks a non-zero adjustment color before calling the base step.
/// </summary>
internal sealed class ChannelMixer2 : PixelBlender3
{
    public override byte BlendChannel(byte sA, byte sB, byte sG, byte sR, byte sM)
        => MixChannels(sA, sB, sR, sM, sG);

    public override int __nb1429098b517524619e1adef(int c, int roundAdjustment, byte a)
    {
        // A zero roundAdjustment returns c as is and never reaches the base method.
        if (roundAdjustment != 0)
        {
            float num = ColorMath.ToLumaFromArgb(c);
            byte b = ColorMath.ChromaRangeFromArgb(roundAdjustment);
            int r = ColorMath.ShiftLuminance(ColorMath.AdjustSaturation(c, b), num);
            return base.__nb1429098b517524619e1adef(c, r, a);
        }

        return c;
    }
}
