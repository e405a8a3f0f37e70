/*
 * Passes its arguments to ebt and keeps bitsPerPixel divided by 8 with integer division, so 24
 * gives 3 and 12 gives 1.
 */
using Aspose.PSD;

internal sealed class RasterRegion : ebt
{
	public RasterRegion(int bitsPerPixel, int width, int height, Rectangle bounds, zs source) : base(bitsPerPixel, width, height, bounds, source)
	{
		this.bytesPerPixel = bitsPerPixel / 8;
	}

	private readonly int bytesPerPixel;
}
