/// <summary>
/// Resizes the context's window extent by ratios from a ShortQuadData record, keeping its location,
/// then applies isotropic scaling.
/// </summary>
internal sealed class ElementArranger : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ShortQuadData data = (ShortQuadData)record;
        IntRectangle windowRect = context.GetWindowRect();
        float width = windowRect.GetWidth();
        float height = windowRect.GetHeight();
        // Width scales by D/C and height by B/A, rounded half up for positive sizes; width 100
        // with D=3 and C=2 gives 150.
        context.SetWindowRect(new IntRectangle(windowRect.GetLocation(), new PixelPoint((int)(width * data.GetValueD() / data.GetValueC() + 0.5), (int)(height * data.GetValueB() / data.GetValueA() + 0.5))));
        context.ApplyIsotropicScale();
        return RenderResult2.cdwc();
    }
}
