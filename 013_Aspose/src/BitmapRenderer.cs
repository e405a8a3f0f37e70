/// <summary>
/// Stores the region and pixel buffer, reads the bitmap's pixels into that buffer, then hands the
/// whole region to WorkPartitioner.RunWhole.
/// </summary>
internal sealed class BitmapRenderer : BufferedRegionWriter
{
	public BitmapRenderer(RasterImageBase image)
		: base(image)
	{
	}

	public override void Render(BlockRegion region, Aspose.Drawing.Bitmap bitmap, int[] pixels)
	{
		SetRegion(region);
		SetBuffer(pixels);
		BitmapPixelAccess.ReadPixels(bitmap, pixels);
		WorkPartitioner.RunWhole(region, this, target);
	}
}
