/// <summary>
/// Paints the point array from esuy, converted to vectors, with the pen and esva's value, using
/// alternate polygon filling.
/// </summary>
internal sealed class DrawingEmitter : CurveCommand
{
	protected override void ApplyAlternateLayer(RasterCanvas canvas, RasterImage3 image, RenderBridge renderBridge, Pen4 pen)
	{
		renderBridge.Paint(pen, PointExtensions.ToVectorArray(esuy()), esva(), PolygonFillMode.Alternate);
	}
}
