/*
 * Turns a raster image into a one-page tree. The image's ARGB pixels are streamed into a
 * RasterNode through an ImageCapture, and the node is placed on a new GarmenixPage.
 */
using Aspose.PSD;
using Aspose.Rendering;

internal static class PsdPageRenderer
{
	public static GarmenixPage RenderPage(RasterImage image, ImageOptionsBase imageOpts, RenderMode markingHandling, SizeF fallbackPageSize)
	{
		Size size = image.Size;
		// The page takes the pixel size unless the mode is Marked, in which case each side goes
		// through UnitConverter2.ToPoints. The raster node keeps the pixel size in both cases.
		SizeF size2 = ((markingHandling != RenderMode.Marked) ? size : new SizeF((float)UnitConverter2.ToPoints(size.Width), (float)UnitConverter2.ToPoints(size.Height)));
		RasterNode garmenixImage = new RasterNode(System.Drawing.PointF.Empty, GdiConversions.FromDrawingSize(size));
		// The capture is disposed once the full-bounds load has finished, before the node is
		// attached to the page.
		using (ImageCapture dest = new ImageCapture(new System.Drawing.Size(image.Width, image.Height), garmenixImage))
		{
			PartialPixelLoader v = new PartialPixelLoader(dest);
			image.LoadPartialArgb32Pixels(image.Bounds, v);
		}
		GarmenixPage garmenixPage = new GarmenixPage(size2.Width, size2.Height);
		// Marked mode nests the node inside a GarmenixCanvas; any other mode attaches the node to
		// the page directly.
		if (markingHandling == RenderMode.Marked)
		{
			GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
			garmenixCanvas.AddChild(garmenixImage);
			garmenixPage.AddChild(garmenixCanvas);
		}
		else
		{
			garmenixPage.AddChild(garmenixImage);
		}
		return garmenixPage;
	}

	private sealed class PartialPixelLoader : IPartialArgb32PixelLoader
	{
		private readonly ImageCapture capture;

		public PartialPixelLoader(ImageCapture capture)
		{
			this.capture = capture;
		}

		/// <summary>
		/// Each chunk's rectangle is rebuilt from its start and end points: start (0,10) and end
		/// (100,20) give x 0, y 10, width 100 and height 10.
		/// </summary>
		public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
		{
			capture.SetPixels(pixels, new System.Drawing.Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y));
		}
	}
}
