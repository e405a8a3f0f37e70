/*
 * Returns a kerning delta for two fragments: only Optical mode measures text, Metrics and None
 * give 0, and any other mode throws FormatException.
 */
using ZenviNor;

/// <summary>
/// Computes the kerning between two text fragments.
/// </summary>
[StringValue]
internal sealed class KerningCalculator
{
    public static int GetKerningDelta(ColorFlag mode, string first, string second, FontSpec firstFont, FontSpec secondFont)
    {
        switch (mode)
        {
            case ColorFlag.Optical:
                return MeasureKerning(first, second, firstFont, secondFont);
            case ColorFlag.Metrics:
                return 0;
            case ColorFlag.None:
                return 0;
            default:
                throw new FormatException(ResourceStrings2.GetString(-923670157));
        }
    }

    private static int MeasureKerning(string first, string second, FontSpec firstFont, FontSpec secondFont)
    {
        if (!firstFont.Equals(secondFont))
        {
            // Fragments in different fonts are not measured and yield -1.
            return -1;
        }

        Rectangle firstBounds = RenderBoundsHelper.MeasureText(first, firstFont);
        Rectangle secondBounds = RenderBoundsHelper.MeasureText(second, secondFont);
        // The pair is measured as second followed by first, in the second font. For example,
        // widths 10 and 12 with a combined width of 20 give -(20 - 22) = 2.
        return -(RenderBoundsHelper.MeasureText(second + first, secondFont).Width - (secondBounds.Width + firstBounds.Width));
    }
}
