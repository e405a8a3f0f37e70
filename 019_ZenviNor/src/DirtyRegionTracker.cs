/*
 * Tracks which parts of an image area have been committed, and routes pixel data to subclass
 * hooks, keeping int-color data and packed-byte data in separate caches. Update picks a cache by
 * the bounds from GetTargetBounds and by data kind, plus pixel format for packed data. It hands
 * the clipped pixels to WriteSegment and records the covered spans of each row. Write asks the
 * same cache for the recorded parts of a rectangle and passes each part to WriteRows. Only Update
 * creates a cache, so a Write before any Update for those bounds does nothing.
 */
using System;
using ZenviNor;

internal sealed partial class DirtyRegionTracker
{
	#region --Fields--

	private readonly IObjectWithBounds source;
	/// <summary>
	/// The lookup key is data kind plus exact bounds, and packed caches also match on pixel format.
	/// Entries are added on demand by FindIntRegion and FindRawRegion.
	/// </summary>
	private readonly System.Collections.Generic.List<RegionCache> regions;
	/// <summary>
	/// GetTargetBounds tries these in order. An image with a root bitmap of positive size gets a
	/// single bitmap-sized rectangle; any other source gets three fixed bounds from helper objects.
	/// </summary>
	private readonly Rectangle[] candidateBounds;

	/// <summary>
	/// Set by callers through SetDirty. While it is true, Update skips any rectangle that already
	/// overlaps recorded area.
	/// </summary>
	private bool dirty;

	#endregion --Fields--

	public DirtyRegionTracker(IObjectWithBounds cadObject)
	{
		source = cadObject;
		regions = new System.Collections.Generic.List<RegionCache>();

	    // The -1 values stay when the source is not an Image or has no bitmap, which selects the
	    // fallback candidates below.
	    int bitmapWidth = -1, bitmapHeight = -1;

	    if (cadObject is Image image)
	    {
	        BitmapBuffer bitmap = ImageRootResolver.GetBitmap(ImageRootResolver.GetRootImageContent(image));
	        if (bitmap != null)
	        {
	            bitmapWidth = bitmap.Width;
	            bitmapHeight = bitmap.Height;
            }
	    }

        if (bitmapWidth > 0 && bitmapHeight > 0)
	    {
	        candidateBounds = new []
	        {
	            new Rectangle(0, 0, bitmapWidth, bitmapHeight)
	        };
        }
	    else
	    {
	        candidateBounds = new[]
	        {
	            new BufferedStreamStub().GetBounds(),
	            new ByteArrayBuffer().GetBounds(),
	            new ByteChunk2().GetBounds()
	        };
        }
	}

	#region ++Properties++

	public bool IsDirty()
	{
		return dirty;
	}

    #endregion --Properties--
    #region ++Methods++

    public void SetDirty(bool value)
    {
        dirty = value;
    }

    public IObjectWithBounds GetSource()
    {
        return source;
    }

    /// <summary>
    /// Passes false to FindIntRegion, so no cache is created here. Only the already recorded parts
    /// of rect are replayed.
    /// </summary>
    public void Write(Rectangle rect, int[] colors)
	{
		IntRowCopier row = this.FindIntRegion(this.GetTargetBounds(), false);

		row?.WriteRows(rect, colors);
	}

	public void Write(byte[] colors, Rectangle rect, RawDataSettings rawDataSettings)
	{
		PackedRowCopier rowData = this.FindRawRegion(this.GetTargetBounds(), rawDataSettings, false);

		rowData?.WriteRows(colors, rect, rawDataSettings);
	}

	public void Update(Rectangle rect, int[] colors)
	{
		// Passes true to FindIntRegion, so the first Update for a set of bounds creates the cache.
		IntRowCopier row = this.FindIntRegion(this.GetTargetBounds(), true);
		if (row == null)
			return;
		// don't cache if cached image and already cached
		if (row.HasVisibleRegions(rect) && IsDirty())
			return;
        
		row.Commit(rect, colors);
	}

	public void Update(byte[] colors, Rectangle rect, RawDataSettings rawDataSettings)
	{
		PackedRowCopier rowData = this.FindRawRegion(this.GetTargetBounds(), rawDataSettings, true);
		if (rowData == null)
			return;
		// don't cache if cached image and already cached
		if (rowData.HasVisibleRegions(rect) && IsDirty())
			return;

		rowData.Commit(colors, rawDataSettings.LineSize, rect);
	}

	/// <summary>
	/// The first candidate that lies entirely inside source.Bounds wins. Example: with a source of
	/// 0,0,500,500, a candidate of 0,0,256,256 intersects to itself and is chosen, while
	/// 0,0,1024,1024 intersects to 500x500 and is skipped. If no candidate fits, the source bounds
	/// are used.
	/// </summary>
	private Rectangle GetTargetBounds()
	{
		Rectangle result = source.Bounds;

	    foreach (var boundMaxSize in candidateBounds)
	    {
            if (Rectangle.Intersect(source.Bounds, boundMaxSize) != boundMaxSize)
                continue;

            result = boundMaxSize;
            break;
	    }

		return result;
	}

	/// <summary>
	/// A linear search over regions that skips packed caches and compares bounds exactly.
	/// </summary>
	IntRowCopier FindIntRegion(Rectangle bounds, bool createNew)
	{
		IntRowCopier found = null;
		IntRowCopier result = null;

		foreach (RegionCache row in regions)
		{
			if (!(row is IntRowCopier tmp))
				continue;

			if (tmp.GetBounds() != bounds)
				continue;

			result = tmp;
			break;
		}

		if (result == null && createNew)
		{
			found = new IntRowCopier(bounds);
			regions.Add(found);
			result = found;
		}

		return result;
	}

	PackedRowCopier FindRawRegion(Rectangle bounds, RawDataSettings rawDataSettings, bool createNew)
	{
		PackedRowCopier found = null;
		PackedRowCopier result = null;

		foreach (RegionCache row in regions)
		{
			if (!(row is PackedRowCopier tmp))
				continue;

			if (tmp.GetPixelFormat() != rawDataSettings.PixelDataFormat)
				continue;

			if (tmp.GetBounds() != bounds)
				continue;

			result = tmp;
			break;
		}

		if (result == null && createNew)
		{
			found = new PackedRowCopier(bounds, rawDataSettings.PixelDataFormat);
			regions.Add(found);
			result = found;
		}

		return result;
	}

	#endregion --Methods--

	#region --Interoperability--

	/// <summary>
	/// Records, one row at a time, which pixels inside its fixed bounds have been committed. It
	/// leaves the pixel storage itself to the abstract hooks.
	/// </summary>
	abstract class RegionCache
	{
		readonly Rectangle bounds;
		readonly System.Collections.Generic.Dictionary<int, RowState> rows;
		/// <summary>
		/// Becomes equal to bounds after one commit covers the whole area. From then on, recording
		/// stops and every lookup returns the full clipped rectangle.
		/// </summary>
		Rectangle fullBounds;

		protected RegionCache(Rectangle rectangle)
		{
			this.bounds = rectangle;
			this.rows = new System.Collections.Generic.Dictionary<int, RowState>();
			this.fullBounds = Rectangle.Empty;
		}

		public Rectangle GetBounds()
		{
			return bounds;
		}

	    /// <summary>
	    /// True when any recorded area overlaps rect. Row bookkeeping for GetDirtyRects happens
	    /// only in UpdateRowStates.
	    /// </summary>
	    public bool HasVisibleRegions(Rectangle rect)
		{
			System.Collections.Generic.List<Rectangle> rectList = this.GetDirtyRects(rect);
			bool result = rectList.Count > 0;

			return result;
		}

		public void WriteRows(Rectangle rect, int[] colors)
		{
			foreach (Rectangle currRect in this.GetDirtyRects(rect))
				this.WriteRows(rect, colors, currRect);
		}

		public void WriteRows(byte[] colors, Rectangle rect, RawDataSettings rawDataSettings)
		{
			foreach (Rectangle currRect in this.GetDirtyRects(rect))
				this.WriteRows(colors, rect, rawDataSettings, currRect);
		}

		public void Commit(Rectangle rect, int[] colors)
		{
			// Clips to the cache bounds first. An empty intersection writes nothing and records
			// nothing.
			Rectangle clipRect = Rectangle.Intersect(bounds, rect);
			if (clipRect.Width > 0 && clipRect.Height > 0)
			{
				this.WriteSegment(rect, colors, clipRect);
				this.UpdateRowStates(clipRect);
			}
		}

		public void Commit(byte[] colors, int lineSize, Rectangle rect)
		{
			Rectangle clipRect = Rectangle.Intersect(bounds, rect);
			if (clipRect.Width > 0 && clipRect.Height > 0)
			{
				this.WriteSegment(colors, lineSize, rect, clipRect);
				this.UpdateRowStates(clipRect);
			}
		}

		/// <summary>
		/// Marks baseRect as committed. Each row holds either Full or a sorted array of left and
		/// right edge pairs.
		/// </summary>
		void UpdateRowStates(Rectangle baseRect)
		{
			if (fullBounds == bounds)
				return;

			// cache rectanle which return full
			if (baseRect == bounds)
			{
				fullBounds = bounds;
                
				return;
			}

			// A write that spans the full width marks each of its rows Full and drops that row's
			// span array.
			bool isFullLineWrite = baseRect.Left == bounds.Left && baseRect.Right == bounds.Right;

			var left = baseRect.Left;
			var right = baseRect.Right;
			for (int i = baseRect.Top; i < baseRect.Bottom; i++)
			{
				RowState rowPieces = default(RowState);
				if (this.rows.ContainsKey(i))
					rowPieces = this.rows[i];

				if (isFullLineWrite)
				{
					rowPieces.Full = true;
					rowPieces.Spans = null;
				}
				else if (!rowPieces.Full)
				{
					int[] currArray = rowPieces.Spans;
					if (currArray == null)
					{
						currArray = new [] { left, right };
					}
					else
					{
						// Merges the new span into the sorted pairs. Example: {10,20} plus 30..40
						// gives leftIndex=rightIndex=2, no adjustment applies, copyLeftLength is
						// 2, and the result is {10,20,30,40}. {10,20} plus 15..30 moves
						// newLeftIndex from 1 to 0, so newLeft is min(10,15)=10 and the result is
						// {10,30}.
						var leftIndex = Array.BinarySearch(currArray, left);
						var rightIndex = Array.BinarySearch(currArray, right);

						if (leftIndex < 0)
							leftIndex = ~leftIndex;

						if (rightIndex < 0)
							rightIndex = ~rightIndex;

						var newRightIndex = rightIndex;
						if (newRightIndex < currArray.Length && (rightIndex % 2) == 0)
						{
							if (currArray[newRightIndex] == right)
							{
								newRightIndex++;
							}
							else
							{
								if (newRightIndex > 0)
									newRightIndex--;
							}
						}

						var newLeftIndex = leftIndex;
						if (newLeftIndex < currArray.Length && (leftIndex % 2) != 0 && newLeftIndex > 0)
						{
							newLeftIndex--;
						}

						var newRight = right;
						if (newRightIndex > 0 && newRightIndex < currArray.Length)
							newRight = Math.Max(currArray[newRightIndex], newRight);

						var newLeft = left;
						if (newLeftIndex < currArray.Length)
							newLeft = Math.Min(currArray[newLeftIndex], newLeft);

						var copyLeftLength = 0;
						if (newLeftIndex > 0)
							copyLeftLength = newLeftIndex;				// copy values from the left
						
						var copyRightLength = 0;
						if (newRightIndex > 0 && newRightIndex < currArray.Length - 2)
							copyRightLength = currArray.Length - newRightIndex - 1;		// copy values from the right
						else if (newRightIndex == 0)
							copyRightLength = currArray.Length;							// copy from the right but there is another rect on the left

						var newLengthSize = copyLeftLength + copyRightLength + 2;
						var updatedArray = new int[newLengthSize];
						if (copyLeftLength > 0)
							Array.Copy(currArray, 0, updatedArray, 0, copyLeftLength);

						if (copyRightLength > 0)
							Array.Copy(currArray, currArray.Length - copyRightLength, updatedArray, updatedArray.Length - copyRightLength, copyRightLength);

						updatedArray[copyLeftLength] = newLeft;
						updatedArray[copyLeftLength + 1] = newRight;

						currArray = updatedArray;

						// closed full hole
						if (currArray.Length == 2 && currArray[0] == bounds.Left && currArray[1] == bounds.Right)
						{
							currArray = null;
							rowPieces.Full = true;
						}
					}

					rowPieces.Spans = currArray;
				}

				// RowState is a struct, so the changed copy must be stored back, or the update is
				// lost.
				this.rows[i] = rowPieces;
			}
		}

		/// <summary>
		/// Returns the recorded parts of rect, clipped to it. Rows that have never been committed
		/// add nothing, and a partly covered row adds one rectangle, one row high, for each of its
		/// spans.
		/// </summary>
		System.Collections.Generic.List<Rectangle> GetDirtyRects(Rectangle rect)
		{
			System.Collections.Generic.List<Rectangle> rectList = new System.Collections.Generic.List<Rectangle>();
			Rectangle baseRect = Rectangle.Intersect(rect, bounds);
			if (baseRect.Width > 0 && baseRect.Height > 0)
			{
				if (fullBounds == bounds)
				{
					rectList.Add(baseRect);
				}
				else
				{
					var left = baseRect.Left;
					var right = baseRect.Right;
					var width = right - left;

					for (int i = baseRect.Top, b = baseRect.Bottom; i < b; i++)
					{
						if (!this.rows.ContainsKey(i)) continue;
						var piece = this.rows[i];

						if (piece.Full)
						{
							Rectangle currRect = Rectangle.Intersect(new Rectangle(left, i, width, 1), rect);
							if (currRect.Width > 0 && currRect.Height > 0)
								rectList.Add(currRect);
						}
						else
						{
							int[] tmpArray = piece.Spans;

							for (int j = 0; j < tmpArray.Length / 2; j++)
							{
								int pieceLeft = tmpArray[j * 2];
								int pieceRight = tmpArray[j * 2 + 1];

								Rectangle currRect = Rectangle.Intersect(Rectangle.FromLeftTopRightBottom(pieceLeft, i, pieceRight, i + 1), rect);
								if (currRect.Width > 0 && currRect.Height > 0)
									rectList.Add(currRect);
							}
						}
					}
				}
			}

			return rectList;
		}

		/// <summary>
		/// Full means the whole row width is recorded. Spans holds left and right edges in pairs
		/// and is null when the row is Full.
		/// </summary>
		internal struct RowState
		{
			public bool Full;
			public int[] Spans;
		}

		/// <summary>
		/// These are subclass hooks. WriteRows replays a recorded clipRect into the caller's
		/// buffer, and WriteSegment receives newly committed pixels.
		/// </summary>
		protected abstract void WriteRows(Rectangle rect, int[] colors, Rectangle clipRect);

		protected abstract void WriteRows(byte[] buffer, Rectangle rect, RawDataSettings rawDataSettings, Rectangle clipRect);

		protected abstract void WriteSegment(byte[] buffer, int lineSize, Rectangle rect, Rectangle clipRect);

		protected abstract void WriteSegment(Rectangle rect, int[] colors, Rectangle clipRect);
	}

	#endregion --Interoperability--
}
