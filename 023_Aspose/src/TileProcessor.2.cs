/*
 * Base for tile stages that tracks how far down its region tiles have arrived. CheckTileBounds
 * requires every tile to match the first tile's c() value and sends any rows between currentRow
 * and the tile's top to ProcessRegion. ProcessRemainder sends the rows below currentRow when the
 * region reaches outside the source. Subclasses move currentRow with SetCurrentRow.
 */
using System;

internal abstract class TileProcessor : TileBase
{
	private ImageRegion region;
	private Extent offset;
	private bool needsRemainder;
	private int tileWidth;
	private int currentRow;

	public TileProcessor(ImageSource2 source, ImageRegion bounds, DirectoryBase directory, bool allowRemainder = true) : base(source, bounds)
	{
		tileWidth = -1;
		offset = new Extent(-bounds.GetLeft(), -bounds.GetTop());
		region = bounds;
		ImageRegion clipped = ImageRegion.Intersect(((BindingSource)source).jFiFd(), bounds);
		// Set only when the source's jFiFd() bounds cut the region and the caller allows
		// remainders.
		needsRemainder = (clipped.c() < bounds.c() || clipped.t() < bounds.t()) && allowRemainder;
	}

	public int GetCurrentRow()
	{
		return currentRow;
	}
	protected void SetCurrentRow(int row)
	{
		currentRow = row;
	}

	public virtual void ProcessRemainder()
	{
		var bounds = region;
		// With t() at 100 and currentRow at 80, the rest starts at row 80 and spans 20 rows.
		int remaining = bounds.t() - GetCurrentRow();
		if (needsRemainder && remaining > 0)
		{
			var rest = new ImageRegion(0, GetCurrentRow(), region.c(), remaining);
			ProcessRegion(rest);
		}
	}
	/// <summary>
	/// Throws unless overridden, so a subclass that can meet a gap or a remainder must supply it.
	/// </summary>
	protected virtual void ProcessRegion(ImageRegion area)
	{
		throw new NotSupportedException();
	}

	protected IPriorityHolder CreateReader()
	{
		ImageRegion area = ImageRegion.Intersect(((BindingSource)((LayerBase)this).d()).jFiFd(), ((LayerBase)this).jFiFd());
		area.v(offset);
		return new xd(area);
	}
	protected void CheckTileBounds(ImageRegion area)
	{
		if (tileWidth < 0)
		{
			tileWidth = area.c();
		}
		else if (tileWidth != area.c()) { throw new DataException3(ResourceStrings.GetString(-1405842881)); }

		if (GetCurrentRow() < area.GetTop())
		{
			var top = new ImageRegion(0, GetCurrentRow(), region.c(), area.GetTop() - GetCurrentRow());
			ProcessRegion(top);
		}
	}
}
