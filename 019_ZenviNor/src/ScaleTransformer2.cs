/// <summary>
/// Scales the viewport extent of the device context.
/// </summary>
internal sealed class ScaleTransformer2 : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        // The four shorts act as two ratios: fourth over third scales the width and second over
        // first scales the height.
        Int16Quartet scale = (Int16Quartet)record;
        IntRectangle viewport = context.GetViewportRect();
        float width = viewport.GetWidth();
        viewport = context.GetViewportRect();
        float height = viewport.GetHeight();
        viewport = context.GetViewportRect();
        // The location is kept and only the extent changes. The width is multiplied before
        // dividing and rounded half up by adding 0.5: width 200 with fourth 3 and third 2 gives
        // 300.5 and then 300.
        context.SetViewportRect(new IntRectangle(
            viewport.GetLocation(),
            new PixelPoint(
                (int)(width * scale.GetFourthShort() / scale.GetThirdShort() + 0.5),
                (int)(height * scale.GetSecondShort() / scale.GetFirstShort() + 0.5))));
        // Runs after the new extent is set, so the isotropic scale and base transform are computed
        // from it.
        context.ApplyIsotropicScale();
        context.UpdateBaseTransform();
    }
}
