/*
 * Returns aywi applied to the result of aywh(rc1, rc2) together with rc2.
 */
using System.Drawing;

internal sealed class BoundsCalculator2 : RectangleOperation
{
    public override RectangleF ComputeBounds(RectangleF rc1, RectangleF rc2)
    {
        RectangleF rectF = RectangleOperation.aywh(rc1, rc2);
        return RectangleOperation.aywi(rectF, rc2);
    }
}
