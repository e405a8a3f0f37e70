/// <summary>
/// Turns a QuadShortRecord into a rectangle with origin (fourth, third) and size (second - fourth,
/// first - third). It resizes the selected brush and places the selected region with that
/// rectangle, each only if one is selected.
/// </summary>
internal sealed class LayoutOffsetApplier : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        QuadShortRecord quad = (QuadShortRecord)record;
        // For example, values 100, 200, 10, 20 give x 20, y 10, width 180, height 90.
        int width = quad.GetSecondValue() - quad.GetFourthValue();
        int height = quad.GetFirstValue() - quad.GetThirdValue();
        if (context.GetSelectedBrush() != null)
        {
            bridge.Resize(context.GetSelectedBrush(), (FloatRect)new IntRectangle(quad.GetFourthValue(), quad.GetThirdValue(), width, height));
        }
        if (context.GetSelectedRegion() != null)
        {
            bridge.Place(context.GetSelectedRegion(), new IntRectangle(quad.GetFourthValue(), quad.GetThirdValue(), width, height));
        }
    }
}
