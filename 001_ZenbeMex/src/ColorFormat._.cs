/// <summary>
/// An abstract color format with five shared singleton instances, one per concrete subclass, which
/// the GetMode methods hand out. FromKind maps a mode kind to one of them, and SelectFor maps a
/// color to one of them. FormatValues renders whatever the subclass's ReadValues returns for a
/// color as one space-separated string, passing each number through PdfWriter.ejnc.
/// </summary>
internal abstract class ColorFormat
{
    private static readonly ColorFormat grayscale = (ColorFormat)new GrayscaleConverter();
    private static readonly ColorFormat rgb = (ColorFormat)new RgbColorModel();
    private static readonly ColorFormat rgba = (ColorFormat)new Rgba32Format();
    private static readonly ColorFormat modeThree = (ColorFormat)new ModeThreeImpl();
    private static readonly ColorFormat modeFour = (ColorFormat)new ModeFourImpl();

    internal string FormatValues(ColorValue2 color)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        foreach (float value in this.ReadValues(color))
        {
            stringBuilder.Append(PdfWriter.ejnc(value));
            stringBuilder.Append(' ');
        }
        System.Text.StringBuilder sb = stringBuilder;
        int length = sb.Length;
        // Trimming one character removes the space left after the last value. ReadValues must
        // return at least one value: with none, Length would be set to -1 and StringBuilder throws
        // ArgumentOutOfRangeException.
        sb.Length = length - 1;
        return stringBuilder.ToString();
    }

    internal static ColorFormat FromKind(ModeKind3 kind)
    {
        // Kind numbers do not match the getter numbers: 0 gives GetModeOne, 1 gives GetModeThree,
        // 2 gives GetModeZero and 3 gives GetModeTwo. Any other value throws, so GetModeFour is
        // never returned from here.
        switch (kind)
        {
            case (ModeKind3)0:
                return ColorFormat.GetModeOne();
            case (ModeKind3)1:
                return ColorFormat.GetModeThree();
            case (ModeKind3)2:
                return ColorFormat.GetModeZero();
            case (ModeKind3)3:
                return ColorFormat.GetModeTwo();
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076952377));
        }
    }

    internal static ColorFormat SelectFor(ColorValue2 color)
    {
        return color.dicl() ? ColorFormat.GetModeZero() : ColorFormat.GetModeOne();
    }

    internal static ColorFormat GetModeZero() => ColorFormat.grayscale;

    internal static ColorFormat GetModeOne() => ColorFormat.rgb;

    public static ColorFormat GetModeTwo() => ColorFormat.rgba;

    internal static ColorFormat GetModeThree() => ColorFormat.modeThree;

    internal static ColorFormat GetModeFour() => ColorFormat.modeFour;

    protected ColorFormat()
    {
    }

    internal abstract string GetLabel();

    internal abstract int GetCount();

    internal abstract string GetNames();

    internal abstract string GetUnit();

    internal abstract float[] ReadValues(ColorValue2 p0);
}
