/*
 * Turns a sequence of buffer segments that fill a target rectangle row by row into tiles addressed
 * within a local rectangle. When both rectangles share a width, each source segment becomes one
 * tile covering its full rows. Otherwise each step yields a one-row strip of the local width cut
 * from the current source segment, and the next segment is pulled once the strips reach the bottom
 * of that segment's row band. The enumerator returns itself as its enumerable, so only one
 * traversal can run at a time, and Reset rewinds the source.
 */
using System;

internal sealed class RegionTileEnumerator<T0> : System.Collections.Generic.IEnumerable<BufferSegment3<T0>>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BufferSegment3<T0>>, System.IDisposable, System.Collections.IEnumerator
{
	private abstract class TileCursor : System.IDisposable
	{
		protected readonly System.Collections.Generic.IEnumerator<BufferSegment3<T0>> source;

		private readonly ZenviNor.Point startPosition;

		private BufferSegment3<T0> currentTile;

		private ZenviNor.Point cursorPosition;

		protected TileCursor(System.Collections.Generic.IEnumerator<BufferSegment3<T0>> source, ZenviNor.Point startPosition)
		{
			this.source = source;
			this.startPosition = startPosition;
			SetCursorPosition(startPosition);
		}

		public BufferSegment3<T0> GetCurrentTile()
		{
			return currentTile;
		}

		protected void SetCurrentTile(BufferSegment3<T0> tile)
		{
			currentTile = tile;
		}

		protected ZenviNor.Point GetCursorPosition()
		{
			return cursorPosition;
		}

		protected void SetCursorPosition(ZenviNor.Point position)
		{
			cursorPosition = position;
		}

		public abstract bool AdvanceCursor();

		/// <summary>
		/// Requires the source enumerator to support Reset.
		/// </summary>
		public virtual void ResetCursor()
		{
			SetCursorPosition(startPosition);
			SetCurrentTile(default(BufferSegment3<T0>));
			source.Reset();
		}

		public void Dispose()
		{
			source.Dispose();
		}
	}

	private sealed class SubRectTileCursor : RegionTileEnumerator<T0>.TileCursor
	{
		private readonly ZenviNor.Rectangle localRect;

		private readonly ZenviNor.Rectangle targetRect;

		private ZenviNor.Rectangle rowBand;

		private bool started;

		private int offset;

		public SubRectTileCursor(System.Collections.Generic.IEnumerator<BufferSegment3<T0>> source, ZenviNor.Rectangle localRect, ZenviNor.Rectangle targetRect)
			: base(source, localRect.Location)
		{
			this.localRect = localRect;
			this.targetRect = targetRect;
			// A zero-height band puts its Bottom at the local top, so the first AdvanceCursor
			// fetches the first source segment.
			rowBand = new ZenviNor.Rectangle(this.targetRect.X, this.localRect.Y, this.targetRect.Width, 0);
		}

		public override bool AdvanceCursor()
		{
			ZenviNor.Point position = GetCursorPosition();
			// The cursor has passed every row of the current segment, so the next segment must be
			// loaded.
			if (position.Y == rowBand.Bottom)
			{
				if (!source.MoveNext())
				{
					return false;
				}
				// The first segment uses offset 0. Later segments start each strip localRect.X -
				// targetRect.X elements into the row.
				if (started)
				{
					offset = localRect.X - targetRect.X;
				}
				else
				{
					offset = 0;
				}
				started = true;
				// Band height is the count of full target rows in the segment, plus one when the
				// leftover holds at least one local width. Example: length 250, target width 100,
				// local width 30 gives 2 rows, remainder 50, 50/30 = 1, sign 1, height 3.
				rowBand = new ZenviNor.Rectangle(targetRect.X, position.Y, targetRect.Width, (int)(source.Current.dwma / targetRect.Width + Math.Sign(source.Current.dwma % targetRect.Width / localRect.Width)));
			}
			BufferSegment3<T0> current = source.Current;
			// Start is the segment start plus full band rows above the cursor plus the offset.
			// Example: segment start 0, cursor two rows into a band of width 100, offset 20 gives
			// 220.
			long startIndex = current.dwlz + (long)((position.Y - rowBand.Y) * rowBand.Width + offset);
			long width = localRect.Width;
			SetCurrentTile(new BufferSegment3<T0>(current.dwlx, startIndex, width, new ZenviNor.Rectangle(position, new ZenviNor.Size(localRect.Width, 1))));
			SetCursorPosition(new ZenviNor.Point(position.X, position.Y + 1));
			return true;
		}

		public override void ResetCursor()
		{
			// Restores the zero-height band so the next advance fetches a segment again.
			rowBand = new ZenviNor.Rectangle(targetRect.X, localRect.Y, targetRect.Width, 0);
			started = false;
			base.ResetCursor();
		}
	}

	private sealed class SameWidthTileCursor : RegionTileEnumerator<T0>.TileCursor
	{
		private readonly ZenviNor.Rectangle targetRect;

		public SameWidthTileCursor(System.Collections.Generic.IEnumerator<BufferSegment3<T0>> source, ZenviNor.Point startPosition, ZenviNor.Rectangle targetRect)
			: base(source, startPosition)
		{
			this.targetRect = targetRect;
		}

		public override bool AdvanceCursor()
		{
			if (!source.MoveNext())
			{
				return false;
			}
			BufferSegment3<T0> current = source.Current;
			int width = targetRect.Width;
			// Integer division: length 300 with width 100 gives 3 rows, and any remainder is kept
			// in the length but not counted in the tile's rectangle.
			int rows = (int)(current.dwma / width);
			SetCurrentTile(new BufferSegment3<T0>(current.dwlx, current.dwlz, current.dwma, new ZenviNor.Rectangle(GetCursorPosition(), new ZenviNor.Size(width, rows))));
			ZenviNor.Point position = GetCursorPosition();
			// The cursor moves down by the rows just covered, so the next tile starts directly
			// below.
			SetCursorPosition(new ZenviNor.Point(position.X, position.Y + rows));
			return true;
		}
	}

	private readonly TileCursor cursor;

	object System.Collections.IEnumerator.Current => Current;

	public BufferSegment3<T0> Current => cursor.GetCurrentTile();

	public RegionTileEnumerator(ZenviNor.Rectangle localRect, ZenviNor.Rectangle targetRect, System.Collections.Generic.IEnumerator<BufferSegment3<T0>> source)
	{
		// Equal widths let whole source segments pass through as tiles. Different widths need
		// per-row strips.
		if (localRect.Width == targetRect.Width)
		{
			cursor = new SameWidthTileCursor(source, localRect.Location, targetRect);
		}
		else
		{
			cursor = new SubRectTileCursor(source, localRect, targetRect);
		}
	}

	public System.Collections.Generic.IEnumerator<BufferSegment3<T0>> GetEnumerator()
	{
		// Returns this instance, so enumerating it again continues or shares the same cursor
		// state.
		return this;
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public bool MoveNext()
	{
		return cursor.AdvanceCursor();
	}

	public void Reset()
	{
		cursor.ResetCursor();
	}

	public void Dispose()
	{
		cursor.Dispose();
	}
}
