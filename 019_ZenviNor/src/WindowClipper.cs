/// <summary>
/// A buffer transform that replaces any colour whose red, green and blue all lie within the
/// inclusive bounds given by the range's first and second colours with a default Color3. All other
/// colours pass through unchanged.
/// </summary>
internal sealed class WindowClipper : BufferTransform
{
    private ValuePair6 range;

    public WindowClipper(ValuePair6 range)
    {
        this.range = range;
    }

    protected override Color3 TransformColor(Color3 color)
    {
        // Red is checked first so out-of-range colours return early. For example, with bounds
        // (10,10,10) to (20,20,20), red 25 passes through and (15,15,15) is replaced.
        if (color.GetRed() < range.GetFirst().GetRed() || color.GetRed() > range.GetSecond().GetRed())
        {
            return color;
        }

        if (color.GetGreen() >= range.GetFirst().GetGreen()
            && color.GetGreen() <= range.GetSecond().GetGreen()
            && color.GetBlue() >= range.GetFirst().GetBlue()
            && color.GetBlue() <= range.GetSecond().GetBlue())
        {
            return new Color3();
        }

        return color;
    }
}
