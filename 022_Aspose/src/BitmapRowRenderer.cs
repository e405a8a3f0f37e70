internal sealed class BitmapRowRenderer : RasterRegionBase
{
	public BitmapRowRenderer(Aspose.PSD.RasterImage image) : base(image)
	{
	}

	/// <summary>
	/// Reads the bitmap pixels for the bounds and commits them.
	/// </summary>
	/// <param name="bounds">The bounds to commit.</param>
	/// <param name="bitmap">The bitmap to read.</param>
	/// <param name="tmpInts">The pixel buffer.</param>
	public override void Render(Aspose.PSD.Rectangle bounds, System.Drawing.Bitmap bitmap, int[] tmpInts)
	{
		// The region and the buffer must be set before reading, because the pipeline below
		// consumes tmpInts for these bounds.
		SetRegion2(bounds);
		SetPixels(tmpInts);

	    BitmapUtilities.ReadPixels(bitmap, tmpInts);

		PixelPipeline.gry(bounds, this, image);
	}
}
