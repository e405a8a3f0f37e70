/// <summary>
/// Sends one rectangle, built from a record of four shorts, to the bridge twice: once with the
/// selected brush and once with the selected region, skipping whichever is null.
/// </summary>
internal sealed class RectangleRenderer6 : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ShortQuad3 bounds = (ShortQuad3)record;
        if (context.GetSelectedBrush() != null)
        {
            // With fourth, third, second and first shorts of 10, 20, 110 and 220, the rectangle is
            // 10, 20, 110 - 1 - 10 = 99, 220 - 1 - 20 = 199.
            bridge.Rotate(context.GetSelectedBrush(), new FloatRect(bounds.GetFourthShort(), bounds.GetThirdShort(), bounds.GetSecondShort() - 1 - bounds.GetFourthShort(), bounds.GetFirstShort() - 1 - bounds.GetThirdShort()));
        }
        if (context.GetSelectedRegion() != null)
        {
            bridge.Transform(context.GetSelectedRegion(), new FloatRect(bounds.GetFourthShort(), bounds.GetThirdShort(), bounds.GetSecondShort() - 1 - bounds.GetFourthShort(), bounds.GetFirstShort() - 1 - bounds.GetThirdShort()));
        }
    }
}
