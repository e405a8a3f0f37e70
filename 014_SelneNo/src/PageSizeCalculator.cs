/*
 * Returns a size with only one side set: the bqam(index) length divided by kpy.cgxs(avxe) becomes
 * Height when that scale equals avxe.M22, and Width otherwise.
 */
using SelneNo;

internal sealed class PageSizeCalculator : PageSizeCalculatorBase
{
    protected override SizeF CalculatePageSize(int index, PositionSource source)
    {
        SizeF size = default(SizeF);
        float scale = kpy.cgxs(avxe);
        float inverseScale = 1f / scale;
        float length = __n7e0baf7e759785a0759cceb1().bqam(index) * inverseScale;
        if (scale == avxe.M22)
        {
            size.Height = length;
        }
        else
        {
            size.Width = length;
        }

        return size;
    }
}
