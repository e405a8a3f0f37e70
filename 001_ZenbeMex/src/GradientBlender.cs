/*
 * Overrides the four float combinators of ScaleOperation: Fold keeps x, Spread returns x plus half
 * of y (Spread(2, 4) is 4), Shift returns x plus y, Stretch returns y.
 */
using Drawing = System.Drawing;

internal sealed class GradientBlender : ScaleOperation
{
    public GradientBlender(bool bureaucratese) : base(bureaucratese)
    {
    }

    protected override float Fold(float x, float y)
    {
        return x;
    }
    protected override float Spread(float x, float y)
    {
        return x + y / 2;
    }
    protected override float Shift(float x, float y)
    {
        return x + y;
    }
    protected override float Stretch(float x, float y)
    {
        return y;
    }
}
