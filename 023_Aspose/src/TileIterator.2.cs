/*
 * Walks a region tile by tile, left to right and then downward, clipping edge tiles to the region;
 * MoveNext must return true before Current holds a tile.
 */
using System;

internal sealed class TileIterator
{
	private readonly ImageRegion region;

	private readonly int tileWidth;

	private readonly int tileHeight;

	private int x;

	private int y;

	private ImageRegion current;

	public TileIterator(ImageRegion region, int tileWidth, int tileHeight)
	{
		this.region = region;
		this.tileWidth = tileWidth;
		this.tileHeight = tileHeight;
		x = region.GetLeft();
		y = region.GetTop();
	}

	public ImageRegion Current()
	{
		return current;
	}

	public bool MoveNext()
	{
		// At row end, x returns to the left and y advances by the clipped height, e.g. 5 left with
		// tileHeight 8 adds 5.
		if (x >= region.b())
		{
			x = region.GetLeft();
			int val = Math.Min(region.m() - y, tileHeight);
			y += val;
		}
		if (y >= region.m())
		{
			return false;
		}
		int num = Math.Min(region.b() - x, tileWidth);
		int num2 = Math.Min(region.m() - y, tileHeight);
		current = new ImageRegion(x, y, num, num2);
		x += num;
		return true;
	}
}
