/// <summary>
/// Blends a color toward a luminance-shifted copy of itself. A nonzero tint contributes only its
/// luminance, which is applied to the color before the base blend. A zero tint returns the color
/// unchanged.
/// </summary>
internal sealed class ColorInterpolator2 : ColorBlenderBase2
{
    public override byte BlendChannel(byte first, byte second, byte third, byte fourth, byte fifth)
    {
        return dpsn(first, second, fourth, fifth, third);
    }

    public override int Blend(int color, int tint, byte amount)
    {
        if (tint != 0)
        {
            float luminance = ColorConversion2.Luminance(tint);
            int shifted = ColorConversion2.ShiftLuminance(color, luminance);
            return base.Blend(color, shifted, amount);
        }
        return color;
    }
}
