/*
 * Builds a size for the glyph at index from the font size at that index in page units, divided by
 * FontMetricsProvider's ratio. The size goes into Height when that ratio equals pageUnit.M22 and
 * into Width otherwise; the other dimension stays zero.
 */
using SelneNo;

internal sealed class FontSizeCalculator : ScaledLayoutBase
{
    protected override SizeF ComputeItemSize(int index, Glyph record)
    {
        float scale, size, inverseScale;
        bool vertical;
        SizeF result;
        result = default(SizeF);
        scale = FontMetricsProvider.GetRatio(pageUnit);
        inverseScale = 1f / scale;
        size = GetFontInfo().ToPageUnit(index) * inverseScale;
        vertical = scale == pageUnit.M22;
        if (vertical)
        {
            result.Height = size;
        }
        else
        {
            result.Width = size;
        }
        return result;
    }
}
