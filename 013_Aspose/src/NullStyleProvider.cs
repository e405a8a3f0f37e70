/*
 * Bounds calculator that ignores its state, graphics and device context and returns
 * BoundsResult.hyx() in every case.
 */
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;

internal sealed class NullStyleProvider : BoundsCalculatorBase
{
    public NullStyleProvider()
    {
    }

    internal override BoundsResult Compute(StateBase d, Graphics v, DeviceContext c)
    {
        return BoundsResult.hyx();
    }
}
