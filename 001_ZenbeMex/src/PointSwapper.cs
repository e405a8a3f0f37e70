/*
 * Builds a point with the third value as X and the first as Y, ignoring the rest.
 */
using System.Drawing;

internal sealed class PointSwapper : AxisLayout
{
    public PointSwapper()
    {

    }

    public override PointF GetPosition(float first, float second, float third, SizeF size)
    {
        return new PointF(third, first);
    }
}
