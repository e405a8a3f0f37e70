/// <summary>
/// Splits a region along a grid of fixed-size tiles, fetches each piece's pixels from a TileLookup
/// by tile index, column and row, and passes them to the mapper. Regions given to the lookup are
/// local to the tile and are shifted by the tile's origin before mapping. When the region spans
/// several tile columns, each tile row is gathered in a row buffer and mapped once; a single column
/// is mapped tile by tile.
/// </summary>
internal sealed class TileSplitter
{
	private readonly int imageWidth;

	private readonly int tileWidth;

	private readonly int tileHeight;

	private readonly IRegionMapper mapper;

	public TileSplitter(int imageWidth, int tileWidth, int tileHeight, IRegionMapper mapper)
	{
		this.imageWidth = imageWidth;
		this.tileWidth = tileWidth;
		this.tileHeight = tileHeight;
		this.mapper = mapper;
	}

	public void ProcessRegion(ImageRegion region, TileLookup lookup)
	{
		// Tiles per row rounds up; a width of 100 with 32-wide tiles gives 4, so tile row 1,
		// column 2 has index 6.
		int tilesAcross = (imageWidth + tileWidth - 1) / tileWidth;
		int firstRow = region.GetTop() / tileHeight;
		// Ranges use start plus extent minus one; top 40, t() 50 and tile height 32 give rows 1 to
		// 2.
		int lastRow = (region.GetTop() + region.t() - 1) / tileHeight;
		int firstColumn = region.GetLeft() / tileWidth;
		int lastColumn = (region.GetLeft() + region.c() - 1) / tileWidth;
		for (int row = firstRow; row <= lastRow; row++)
		{
			int rowTop = row * tileHeight;
			// Only the first row starts partway into its tile, and every row but the last runs to
			// its tile's end.
			int offsetY = ((row != firstRow) ? 0 : (region.GetTop() % tileHeight));
			int rowHeight = ((row != lastRow) ? (tileHeight - offsetY) : (region.m() - rowTop - offsetY));
			if (lastColumn > firstColumn)
			{
				ImageRegion rowRegion = new ImageRegion(region.GetLeft(), rowTop + offsetY, region.c(), rowHeight);
				IntArrayHandler rowBuffer = new IntArrayHandler(rowRegion, default(Extent));
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					int columnLeft = column * tileWidth;
					int offsetX = ((column != firstColumn) ? 0 : (region.GetLeft() % tileWidth));
					int columnWidth = ((column != lastColumn) ? (tileWidth - offsetX) : (region.b() - columnLeft - offsetX));
					int tileIndex = row * tilesAcross + column;
					ImageRegion tileRegion = new ImageRegion(offsetX, offsetY, columnWidth, rowHeight);
					int[] pixels = lookup.MeiFd(tileIndex, column, row, tileRegion);
					// A null lookup result skips that tile, leaving its part of the row buffer
					// unmapped.
					if (pixels != null)
					{
						tileRegion.v(columnLeft, rowTop);
						rowBuffer.MapRegion(tileRegion, pixels, tileRegion.GetLocation(), new Extent(tileRegion.b(), tileRegion.m()));
					}
				}
				if (rowBuffer.c() != null)
				{
					mapper.MapRegion(rowRegion, rowBuffer.c(), rowRegion.GetLocation(), new Extent(rowRegion.b(), rowRegion.m()));
				}
			}
			else
			{
				// A lastColumn below firstColumn covers no column; left 32, c() 0 and tile width
				// 32 give columns 1 to 0, so the row is skipped.
				if (lastColumn != firstColumn)
				{
					continue;
				}
				int columnLeft = firstColumn * tileWidth;
				int offsetX = region.GetLeft() % tileWidth;
				int columnWidth = region.b() - columnLeft - offsetX;
				int tileIndex = row * tilesAcross + firstColumn;
				ImageRegion tileRegion = new ImageRegion(offsetX, offsetY, columnWidth, rowHeight);
				int[] pixels = lookup.MeiFd(tileIndex, firstColumn, row, tileRegion);
				if (pixels != null)
				{
					tileRegion.v(columnLeft, rowTop);
					mapper.MapRegion(tileRegion, pixels, tileRegion.GetLocation(), new Extent(tileRegion.b(), tileRegion.m()));
				}
			}
		}
	}
}
