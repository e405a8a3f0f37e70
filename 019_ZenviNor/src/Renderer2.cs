/// <summary>
/// Converts the render target to a Canvas2, passes it to bridge.Move with the source bounds rounded
/// to whole units, and disposes the canvas afterwards.
/// </summary>
internal sealed class Renderer2 : ImageRenderer {
    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge) {
        using (Canvas2 raster = RasterHelpers.ToRaster(GetRenderTarget())) {
            ZenviNor.Rectangle bounds = ZenviNor.Rectangle.Round(GetSourceBounds());
            bridge.Move(raster, RectangleConverter2.ConvertRectangle(bounds));
        }
    }
}
