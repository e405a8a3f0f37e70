/*
 * Draws one raster-operation rectangle using the context's brush. It returns at once when there is
 * no brush or the operation is D or SRCCOPY. PATCOPY fills the bounds directly. Any other
 * operation paints the brush into a pattern bitmap and the scaled source bitmap into another,
 * combines them with RasterCombiner.d and draws the result into the bounds.
 */
using SD = System.Drawing;
using RSD = System.Drawing.Drawing2D;

internal sealed class RasterRenderer : RenderBase
{
	public RasterRenderer()
	{
	}

	internal override void Render(ParentState state, SD.Graphics graphics, MetafileDeviceContext context)
	{
		DrawInfo info = (DrawInfo)state;
		RasterOperation operation = info.d();
		RSD.GraphicsState graphicsState;
		// t and c give the position, and v and jas give the size; the temporary bitmaps use that
		// size truncated to ints.
		var bounds = new SD.RectangleF((float)info.t(), (float)info.c(), (float)info.v(), (float)info.jas());
		if (context.GetBrush() == null)
		{
			return;
		}
		if (operation == RasterOperation.D)
		{
			return;
		}
		if (operation == RasterOperation.PATCOPY)
		{
			// Saving and restoring the graphics state keeps the caller's pixel-offset and
			// interpolation modes unchanged after this draw.
			graphicsState = graphics.Save();
			graphics.PixelOffsetMode = RSD.PixelOffsetMode.HighSpeed;
			graphics.InterpolationMode = RSD.InterpolationMode.HighQualityBicubic;
			graphics.FillRectangle(context.GetBrush(), bounds);
			graphics.Restore(graphicsState);
			return;
		}
		if (operation == RasterOperation.SRCCOPY)
		{
			return;
		}

		SD.Bitmap pattern = new SD.Bitmap((int)info.v(), (int)info.jas());
		using (SD.Graphics patternGraphics = SD.Graphics.FromImage(pattern))
		{
			patternGraphics.FillRectangle(context.GetBrush(), 0f, 0f, (float)info.v(), (float)info.jas());
		}

		SD.Bitmap source = new SD.Bitmap((int)info.v(), (int)info.jas());
		using (SD.Graphics sourceGraphics = SD.Graphics.FromImage(source))
		{
			sourceGraphics.PixelOffsetMode = RSD.PixelOffsetMode.HighSpeed;
			sourceGraphics.InterpolationMode = RSD.InterpolationMode.HighQualityBicubic;
			sourceGraphics.DrawImage(context.GetSourceBitmap(), new SD.Rectangle(0, 0, (int)info.v(), (int)info.jas()));
		}

		// The pattern bitmap is passed in both of the first two argument positions.
		SD.Bitmap image = RasterCombiner.d(pattern, pattern, source, operation, context);
		graphicsState = graphics.Save();
		graphics.PixelOffsetMode = RSD.PixelOffsetMode.HighSpeed;
		graphics.InterpolationMode = RSD.InterpolationMode.HighQualityBicubic;
		graphics.DrawImage(image, bounds);
		graphics.Restore(graphicsState);
		image.Dispose();
		source.Dispose();
		pattern.Dispose();
	}
}
