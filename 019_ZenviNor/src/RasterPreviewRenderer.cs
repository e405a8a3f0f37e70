using ZenviNor;

internal sealed class RasterPreviewRenderer : ImageRenderer
{
    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge)
    {
        using (Canvas2 target = RasterHelpers.ToRaster(GetRenderTarget()))
        {
            Rectangle intRect = Rectangle.Round(GetSourceBounds());
            bridge.Copy(target, RectangleConverter2.ConvertRectangle(intRect));
        }
    }
}
