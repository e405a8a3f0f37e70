/// <summary>
/// Rescales the context's window extent by two ratios taken from the record, keeps its location,
/// then reapplies isotropic scaling and rebuilds the base transform.
/// </summary>
internal sealed class ScaleTransformer : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ShortQuadData scale = (ShortQuadData)record;
        IntRectangle window = context.GetWindowRect();
        float width = window.GetWidth();
        window = context.GetWindowRect();
        float height = window.GetHeight();
        window = context.GetWindowRect();
        // Width becomes width * D / C and height becomes height * B / A, rounded by adding 0.5 and
        // truncating: width 101 with D 1 and C 2 gives 50.5 + 0.5, stored as 51.
        context.SetWindowRect(new IntRectangle(window.GetLocation(),
            new PixelPoint((int)(width * scale.GetValueD() / scale.GetValueC() + 0.5),
                (int)(height * scale.GetValueB() / scale.GetValueA() + 0.5))));
        context.ApplyIsotropicScale();
        context.UpdateBaseTransform();
    }
}
