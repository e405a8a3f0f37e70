/*
 * Blends two colors only where the second has lower luminance than the first, and otherwise keeps
 * the first; per-channel blending goes to dpsn with the third argument moved to the end.
 */
#pragma warning disable CS1718, CS1720, CS0169, CS8601, CS8602, CS8604, CS8618, CS0162, CS0414, CS8321, CS8625, CS8632, CS1591, CS8622, CS8524, CS8509, CS8600, CS1570, CS1571
#pragma warning disable 1591
internal sealed partial class ChannelCombiner : ColorBlenderBase2
{
    public override byte BlendChannel(byte first, byte second, byte third, byte fourth, byte fifth)
    {
        return dpsn(first, second, fourth, fifth, third);
    }

    public override int Blend(int first, int second, byte amount)
    {
        float firstLuminance = ColorConversion2.Luminance(first);
        // Equal luminance does not count as lower, so in that case first is returned unchanged.
        if (ColorConversion2.Luminance(second) < firstLuminance)
        {
            return base.Blend(first, second, amount);
        }

        return first;
    }
}
