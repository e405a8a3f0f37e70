/*
 * Draws a raster region from header fields: the destination and source rectangles, the raster
 * operation and an image all go to DrawRaster.
 */
using ZenviNor;

internal sealed class RectangleWriter : BitmapRenderer2
{
	internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		ImageHeader2 header = (ImageHeader2)record;
		IntRectangle b = new IntRectangle((int)header.GetSecondCode(), (int)header.GetFirstCode(), (int)header.GetSizeY(), (int)header.GetSizeX());
		IntRectangle source = new IntRectangle((int)header.GetFourthCode(), (int)header.GetThirdCode(), (int)header.GetDepth(), (int)header.GetOffsetY());
		RasterOperation operation = header.GetHandleData();
		ImageBlock block = header.GetBounds();
		// With an invalid signature, the image is loaded from the header's block using the
		// selected bitmap; otherwise the context's primary font, cast to Canvas2, is wrapped.
		RasterImage3 image = ((!header.HasInvalidSignature()) ? new RasterImage3((Canvas2)context.GetPrimaryFont()) : block.LoadImage(context.GetSelectedBitmap()));
		DrawRaster(operation, image, b, source, header.HasInvalidSignature(), bridge, context);
	}
}
