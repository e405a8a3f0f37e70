/*
 * Treats the shape record as a short range and passes its upper bound and then its lower bound, as
 * ints, to eirh on the device context's window rectangle. It returns the result of
 * RenderResult2.cdwc.
 */
#nullable disable

#nullable enable

internal sealed class ViewportCommandHandler : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        ShortRange range = (ShortRange) (object) shape;
        context.GetWindowRect().eirh((int) range.GetUpper(), (int) range.GetLower());
        return RenderResult2.cdwc();
    }
}
