/*
 * Re-slices a stream of source regions into consecutive horizontal bands of a target area and
 * yields each finished band as a SourceRegion. MoveNext feeds source chunks to the current
 * TileRegion. The TileRegion copies the items that fall inside the area into its band buffer and
 * returns the next position in source coordinates. Once a band's bottom is reached, the band is
 * yielded and the band below takes over. The enumerator is its own enumerable, so it is
 * single-pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aspose.PSD;

internal sealed partial class TileRegionEnumerator2<T0> : 
		IEnumerable<SourceRegion<T0>>, 
		IEnumerable, 
		IEnumerator<SourceRegion<T0>>, 
		IDisposable, 
		IEnumerator
{
	
	private readonly Rectangle area;
	
	private readonly Rectangle sourceArea;
	
	private readonly IEnumerator<SourceRegion<T0>> sourceEnumerator;
	
	private readonly BlockKind owner;
	
	/// <summary>
	/// The left edge one row past the area's last row; reaching it ends the enumeration.
	/// </summary>
	private readonly Point endPosition;
	
	private Point position;
	
	private SourceRegion<T0> current;
	
	private TileRegionEnumerator2<T0>.TileRegion region;
	
	private SourceRegion<T0> sourceRegion;
	
	private int sourceOffset;
	
	public TileRegionEnumerator2(Rectangle area, Rectangle sourceArea, IEnumerator<SourceRegion<T0>> sourceEnumerator, BlockKind owner)
	{
		this.area = area;
		this.sourceArea = sourceArea;
		this.sourceEnumerator = sourceEnumerator;
		this.owner = owner;
		position = this.area.Location;
		endPosition = new Point(this.area.Left, this.area.Bottom);
	}
	
	object IEnumerator.Current
	{
		get
		{
			return current;
		}
	}
	
	public SourceRegion<T0> Current
	{
		get
		{
			return current;
		}
	}
	
	public IEnumerator<SourceRegion<T0>> GetEnumerator()
	{
		// Returns this same instance, so a second enumeration continues the current state unless
		// Reset is called.
		return this;
	}
	
	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
	
	public bool MoveNext()
	{
		if (position == endPosition)
		{
			return false;
		}
		if (sourceRegion == null)
		{
			if (!sourceEnumerator.MoveNext())
			{
				return false;
			}
			sourceRegion = sourceEnumerator.Current;
			sourceOffset = (int) sourceRegion.Offset;
			region = CreateFirstRegion();
		}
		while (true)
		{
			// The remaining count covers only the items of the current chunk not yet consumed,
			// measured from its Offset.
			position = region.Advance(position, sourceRegion.Items, ref sourceOffset, (int) (sourceRegion.Length - (sourceOffset - sourceRegion.Offset)));
			int rowCount;
			T0[] buffer;
			if (position.Y >= region.GetArea().Bottom)
			{
				// The yielded buffer is passed on to the next band unless it has to shrink, so
				// callers must use Current before the next MoveNext overwrites it.
				current = new SourceRegion<T0>(region.GetBuffer(), region.GetArea());
				if (region.GetArea().Bottom < endPosition.Y)
				{
					// The last band can be shorter: an area 10 rows tall with 4-row bands ends
					// with a 2-row band, whose buffer Array.Resize cuts down.
					rowCount = Math.Min(region.GetArea().Height, endPosition.Y - region.GetArea().Bottom);
					buffer = region.GetBuffer();
					if (rowCount < region.GetArea().Height)
					{
						Array.Resize(ref buffer, rowCount * region.GetArea().Width);
					}
					region = new TileRegionEnumerator2<T0>.TileRegion(new Rectangle(region.GetArea().X, region.GetArea().Y + region.GetArea().Height, region.GetArea().Width, rowCount), sourceArea, buffer);
				}
				// Items left in the current chunk, tracked by sourceOffset, are used by the next
				// call.
				return true;
			}
			// Running out of source data before a band is full ends the enumeration and drops the
			// partial band.
			if (!sourceEnumerator.MoveNext())
			{
				position = endPosition;
				return false;
			}
			sourceRegion = sourceEnumerator.Current;
			sourceOffset = (int) sourceRegion.Offset;
		}
	}
	
	public void Reset()
	{
		position = area.Location;
		current = null;
		sourceRegion = null;
		region = null;
		sourceOffset = 0;
		sourceEnumerator.Reset();
	}
	
	public void Dispose()
	{
		owner.Release(this);
		sourceEnumerator.Dispose();
	}
	
	private sealed class TileRegion
	{
		
		private readonly Rectangle area;
		
		private readonly Rectangle sourceArea;
		
		private readonly T0[] buffer;
		
		public TileRegion(Rectangle area, Rectangle sourceArea, T0[] buffer)
		{
			this.area = area;
			this.sourceArea = sourceArea;
			this.buffer = buffer;
		}
		
		public Rectangle GetArea()
		{
			return area;
		}
		
		public T0[] GetBuffer()
		{
			return buffer;
		}
		
		public Point Advance(Point position, T0[] source, ref int sourceIndex, int remaining)
		{
			int count;
			int sourceWidth;
			int copyCount;
			int targetIndex;
			int copied;
			// The position after consuming every remaining item, returned when the items run out
			// before reaching the area.
			Point next = PositionAfter(position, remaining);
			int areaWidth;
			Point start = new Point(area.X, Math.Max(position.Y, area.Y));
			// Skips the items before the area's left edge or top row: with source width 10, area X
			// 3 and position (0,2), 3 items are skipped.
			count = Distance(position, start);
			if (count > 0)
			{
				sourceIndex = sourceIndex + count;
				remaining -= count;
				if (remaining <= 0)
				{
					return next;
				}
				position = start;
			}
			// Counts the items from here to the area's right edge on its last row; zero or less
			// means the position is already past the area.
			count = Distance(position, new Point(area.Right, area.Bottom - 1));
			if (count <= 0)
			{
				return next;
			}
			// Equal widths make the area's rows contiguous in the source, so one copy is enough.
			if (area.Width == sourceArea.Width)
			{
				copyCount = Math.Min(remaining, count);
				Array.Copy(source, sourceIndex, buffer, AreaIndex(position), copyCount);
				sourceIndex = sourceIndex + copyCount;
				return PositionAfter(position, copyCount);
			}
			targetIndex = AreaIndex(position);
			sourceWidth = sourceArea.Width;
			areaWidth = area.Width;
			copied = 0;
			// Otherwise rows are copied one at a time, stepping the source by its full width and
			// the buffer by the area width.
			while (remaining > 0 && count > 0)
			{
				Array.Copy(source, sourceIndex, buffer, targetIndex, Math.Min(Math.Min(areaWidth, count), remaining));
				copied += Math.Min(remaining, sourceWidth);
				sourceIndex = sourceIndex + sourceWidth;
				targetIndex += areaWidth;
				remaining -= sourceWidth;
				count -= sourceWidth;
			}
			return PositionAfter(position, copied);
		}
		
		private Point PositionAfter(Point position, int count)
		{
			// Works in the source's row-major order. A column at or past the area's right edge
			// wraps to the area's left on the next row: with source left 0, width 10 and area
			// right 8, (6,1) plus 3 gives (area left, 2).
			int offset = position.X - sourceArea.Left;
			offset += count;
			Point result = new Point(sourceArea.Left + offset % sourceArea.Width, position.Y + offset / sourceArea.Width);
			if (result.X >= area.Right)
			{
				result = new Point(area.Left, result.Y + 1);
			}
			return result;
		}
		
		private int AreaIndex(Point position)
		{
			int row = position.Y - area.Top;
			return row * area.Width + position.X - area.Left;
		}
		
		private int SourceIndex(Point position)
		{
			int row = position.Y - sourceArea.Top;
			return row * sourceArea.Width + position.X - sourceArea.Left;
		}
		
		private int Distance(Point from, Point to)
		{
			return SourceIndex(to) - SourceIndex(from);
		}
	}
}
