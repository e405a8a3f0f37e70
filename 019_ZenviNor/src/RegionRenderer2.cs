/// <summary>
/// Records area and buffer, fills the buffer from the image, then writes that area's tiles to
/// target.
/// </summary>
internal sealed class RegionRenderer2 : RasterTileBase
{
	public override void Rasterize(ZenviNor.Rectangle area, RasterImage3 image, int[] pixels)
	{
		this.SetRegion(area);
		this.SetPixels(pixels);
		BitmapIo.ReadPixels(image, pixels);
		TileWriter2.WriteTiles(area, this, this.target);
	}
}
