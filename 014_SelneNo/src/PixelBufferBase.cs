/*
 * Base for typed pixel buffers over a rectangle of a TIFF tile. The constructor derives size, tile
 * width, row stride and a start index from the tile reader, and subclasses supply the element type
 * and the copying.
 */
using SelneNo;

internal abstract class PixelBufferBase
{
	protected readonly bool hasMatchingSize;

	protected readonly int startIndex;

	protected readonly int baseWidth;

	protected readonly int stride;

	protected readonly int width;

	protected readonly int height;

	protected int originX;

	protected int originY;

	protected int bitOffset;

	private readonly Rectangle bounds;

	public abstract int GetElementSize();

	public abstract System.Type GetElementType();

	public abstract void CopyPixels(int index, System.Array array, int offset, int count);

	public PixelBufferBase(Rectangle rectangle, RegionKind region, TiffTileReader tileReader)
	{
		bitOffset = 0;
		originY = 0;
		originX = 0;
		bounds = rectangle;
		width = rectangle.Width;
		height = rectangle.Height;
		// True only when the rectangle has exactly the tile's width and height.
		hasMatchingSize = rectangle.Width == tileReader.GetTileWidth() && rectangle.Height == tileReader.GetTileHeight();
		baseWidth = tileReader.GetTileWidth();
		stride = tileReader.GetImageWidth();
		Rectangle rectangle2 = tileReader.GetBoundsForKind(region);
		int y = rectangle2.Y;
		// Gives the offset of the rectangle's top-left in rows that are image-width long and start
		// at the region's top. For example, region Y 100, rectangle Y 110, X 5 and width 200 give
		// 10*200+5 = 2005.
		startIndex = (rectangle.Y - y) * tileReader.GetImageWidth() + rectangle.X;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void CopyAllPixels(System.Array array)
	{
		CopyPixels(0, array, 0, array.Length);
	}
}
