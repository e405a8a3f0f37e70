/*
 * Holder for a raster layer's rectangle, its per-tile states and the jagged tile byte arrays,
 * which are stored and returned as given.
 */
using ZenviNor;
internal sealed class RasterLayerData : BoundItem
{
	private Rectangle area;

	private EntityState[ ] tiles;

	private byte[ ][ ] tileData;

	public Rectangle GetArea()
	{
		return area;
	}

	public void SetArea(Rectangle value)
	{
		area = value;
	}

	public EntityState[ ] GetTiles()
	{
		return tiles;
	}

	public void SetTiles(EntityState[ ] value)
	{
		tiles = value;
	}

	public byte[ ][ ] GetTileData()
	{
		return tileData;
	}

	public void SetTileData(byte[ ][ ] value)
	{
		tileData = value;
	}
}
