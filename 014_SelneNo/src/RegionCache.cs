/*
 * Caches pixel rectangles for an owner object in typed tiles and tracks which parts of each tile
 * have been written. Each public read or write maps the request through ResolveBounds to a tile
 * rectangle, then finds a tile of that element type and exact bounds under syncRoot, creating one
 * only on writes. Writes clip to the tile, copy, and record the rows in UpdateSpans; reads copy
 * only what GetVisibleRects reports as written, so unwritten parts of the caller's buffer keep
 * their contents.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal class RegionCache
{
	/// <summary>
	/// Holds int pixels row-major in one array of Width*Height elements over the tile bounds;
	/// writes accept any IList&lt;int&gt; and go through CopyList instead of the Array-based
	/// PixelTile path.
	/// </summary>
	private sealed class IntTile : RegionCache.PixelTile
	{
		
		private readonly int[] data;

		
		public IntTile(Rectangle rectangle) : base(rectangle)
		{
			this.data = new int[rectangle.Width * rectangle.Height];
		}

		
		public void ReadRows(Rectangle source, int[] buffer)
		{
			this.ReadPixels(source, buffer, this.data);
		}

		
		public void WriteRows(Rectangle source, IList<int> buffer)
		{
			this.WriteList(source, buffer, this.data);
		}

		
		/// <summary>
		/// Copies targetBounds row by row between two flat row-major buffers, each indexed against
		/// its own bounds; e.g. source bounds at (10,20) 100 wide and target at (15,22) start at
		/// (22-20)*100+(15-10)=205, then each row adds its buffer's width.
		/// </summary>
		private static void CopyList(IList<int> source, Rectangle sourceBounds, IList<int> destination, Rectangle destinationBounds, Rectangle targetBounds)
		{
			int num3 = sourceBounds.Width;
			int num4 = destinationBounds.Width;
			int num5 = targetBounds.Width;
			int num = (targetBounds.Top - sourceBounds.Top) * sourceBounds.Width + (targetBounds.Left - sourceBounds.Left);
			int num2 = (targetBounds.Top - destinationBounds.Top) * destinationBounds.Width + (targetBounds.Left - destinationBounds.Left);
			if (num5 > 0)
			{
				for (int i = targetBounds.Top; i < targetBounds.Bottom; i++)
				{
					ArrayUtils.CopyElements<int>(source, (long)num, destination, (long)num2, (long)num5);
					num += num3;
					num2 += num4;
				}
			}
		}

		
		private void WriteList(Rectangle rectangle, IList<int> source, IList<int> target)
		{
			// An empty intersection copies nothing and leaves the spans alone; copy and
			// UpdateSpans share one lock hold, so a reader never sees a span marked written before
			// its data is in place.
			Rectangle targetBounds = Rectangle.Intersect(this.GetBounds(), rectangle);
			if (targetBounds.Width > 0)
			{
				if (targetBounds.Height > 0)
				{
					lock (this.tileLock)
					{
						RegionCache.IntTile.CopyList(source, rectangle, target, this.GetBounds(), targetBounds);
						this.UpdateSpans(targetBounds);
					}
				}
			}
		}
	}
	private sealed class LongTile : RegionCache.PixelTile
	{
		
		private readonly long[] data;

		
		public LongTile(Rectangle rectangle) : base(rectangle)
		{
			this.data = new long[rectangle.Width * rectangle.Height];
		}

		
		public void ReadRows(Rectangle source, long[] buffer)
		{
			this.ReadPixels(source, buffer, this.data);
		}

		
		public void WriteRows(Rectangle source, long[] buffer)
		{
			this.WritePixels(source, buffer, this.data);
		}
	}
	/// <summary>
	/// Stores pixels as packed bits, each row padded to whole bytes, so rows in any bits-per-pixel
	/// format are copied by bit offset.
	/// </summary>
	private sealed class ByteTile : RegionCache.TileBase
	{
		
		private readonly byte[] data;

		
		private readonly PixelDataFormat format;

		
		private readonly int lineSize;

		
		public ByteTile(Rectangle rectangle, PixelDataFormat format) : base(rectangle)
		{
			this.format = format;
			// Row size rounds the bit count up to bytes: 4 bits per pixel and width 5 give 20
			// bits, (20+7)/8 = 3 bytes.
			int num = (format.BitsPerPixel * rectangle.Width + 7) / 8;
			this.lineSize = num;
			this.data = new byte[rectangle.Height * num];
		}

		
		public PixelDataFormat GetPixelFormat()
		{
			return this.format;
		}

		
		/// <summary>
		/// Copies from the tile's data into the caller's source buffer, one visible rectangle at a
		/// time, so only rows and spans already written are filled; settings.LineSize is that
		/// buffer's row stride.
		/// </summary>
		public void WriteBytes(byte[] source, Rectangle sourceBounds, RawDataSettings settings)
		{
			Rectangle targetBounds = default(Rectangle);
			lock (this.tileLock)
			{
				foreach (Rectangle item in this.GetVisibleRects(sourceBounds))
				{
					targetBounds = item;
					RegionCache.ByteTile.CopyBits(source, settings.LineSize, sourceBounds, this.data, this.lineSize, this.GetBounds(), targetBounds, this.format);
				}
			}
		}

		
		public void WriteBytesRegion(byte[] buffer, int lineSize, Rectangle dataBounds)
		{
			Rectangle rectangle = Rectangle.Intersect(this.GetBounds(), dataBounds);
			if (rectangle.Width > 0)
			{
				if (rectangle.Height > 0)
				{
					lock (this.tileLock)
					{
						RegionCache.ByteTile.CopyBits(this.data, this.lineSize, this.GetBounds(), buffer, lineSize, dataBounds, rectangle, this.format);
						this.UpdateSpans(rectangle);
					}
				}
			}
		}

		
		/// <summary>
		/// Offsets are in bits: a row starts at its row index times line size times 8, plus the
		/// pixel offset from its bounds' left edge times bits per pixel; per row the reader is
		/// positioned in source and ReadBits gets the destination offset and the row width in bits.
		/// </summary>
		private static void CopyBits(byte[] destination, int destinationLineSize, Rectangle destinationBounds, byte[] source, int sourceLineSize, Rectangle sourceBounds, Rectangle targetBounds, PixelDataFormat targetFormat)
		{
			int bitsPerPixel = targetFormat.BitsPerPixel;
			int num = (targetBounds.Left - destinationBounds.Left) * bitsPerPixel;
			int num2 = (targetBounds.Left - sourceBounds.Left) * bitsPerPixel;
			int num3 = targetBounds.Width * bitsPerPixel;
			byte[] buffer = source;
			BitUtils bitStreamReader = new BitUtils(buffer);
			for (int i = 0; i < targetBounds.Height; i++)
			{
				long num4 = (targetBounds.Top - destinationBounds.Top + i) * (long)destinationLineSize * 8L;
				num4 += (long) num;
				long num5 = (targetBounds.Top - sourceBounds.Top + i) * (long)sourceLineSize * 8L;
				num5 += (long) num2;
				bitStreamReader.Position = num5;
				bitStreamReader.ReadBits(destination, num4, num3);
			}
		}
	}
	/// <summary>
	/// The owner is held through a TypedWeakReference; its Bounds clip every request in
	/// ResolveBounds.
	/// </summary>
	private readonly TypedWeakReference<IObjectWithBounds> owner;

	
	private readonly List<RegionCache.TileBase> tiles;

	
	/// <summary>
	/// Areas from GetPixelAreas; when null, ResolveBounds builds one default area per request.
	/// </summary>
	private readonly Rectangle[] areas;

	
	/// <summary>
	/// Guards only the tiles list; each tile's data and spans are guarded by that tile's own
	/// tileLock.
	/// </summary>
	private object syncRoot;

	
	private bool modified;

	
	public RegionCache(IObjectWithBounds owner)
	{
		this.syncRoot = new object();
		this.owner = new TypedWeakReference<IObjectWithBounds>(owner);
		this.tiles = new List<RegionCache.TileBase>(2);
		this.areas = RegionCache.GetPixelAreas(owner);
	}

	
	public bool IsModified()
	{
		return this.modified;
	}

	
	public void SetModified(bool value)
	{
		this.modified = value;
	}

	
	public IObjectWithBounds GetTarget()
	{
		return this.owner.Target;
	}

	
	/// <summary>
	/// Reads never create a tile, so a region nobody has written leaves the buffer unchanged.
	/// </summary>
	public void ReadRegion(Rectangle source, int[] buffer, Rectangle rectangle)
	{
		RegionCache.IntTile tile = this.GetIntTile(this.ResolveBounds(source), false);
		if (tile != null)
		{
			tile.ReadRows(rectangle, buffer);
		}
	}

	
	public void ReadRegion(Rectangle source, long[] buffer, Rectangle rectangle)
	{
		RegionCache.LongTile tile = this.GetLongTile(this.ResolveBounds(source), false);
		if (tile != null)
		{
			tile.ReadRows(rectangle, buffer);
		}
	}

	
	public void ReadRegion(Rectangle source, byte[] buffer, Rectangle rectangle, RawDataSettings settings)
	{
		RegionCache.ByteTile tile = this.GetByteTile(this.ResolveBounds(source), settings, false);
		if (tile != null)
		{
			tile.WriteBytes(buffer, rectangle, settings);
		}
	}

	
	public void WriteRegion(Rectangle source, int[] buffer, Rectangle rectangle)
	{
		this.WriteRegion(source, (IList<int>)buffer, rectangle);
	}

	
	/// <summary>
	/// The tile is chosen from source via ResolveBounds and created on first write, while rectangle
	/// gives the buffer's own bounds and is clipped to the tile.
	/// </summary>
	public void WriteRegion(Rectangle source, IList<int> buffer, Rectangle rectangle)
	{
		RegionCache.IntTile tile = this.GetIntTile(this.ResolveBounds(source), true);
		if (tile != null)
		{
			tile.WriteRows(rectangle, buffer);
		}
	}

	
	public void WriteRegion(Rectangle source, long[] buffer, Rectangle rectangle)
	{
		RegionCache.LongTile tile = this.GetLongTile(this.ResolveBounds(source), true);
		if (tile != null)
		{
			tile.WriteRows(rectangle, buffer);
		}
	}

	
	public void WriteRegion(Rectangle source, byte[] buffer, Rectangle rectangle, RawDataSettings settings)
	{
		RegionCache.ByteTile tile = this.GetByteTile(this.ResolveBounds(source), settings, true);
		if (tile != null)
		{
			tile.WriteBytesRegion(buffer, settings.LineSize, rectangle);
		}
	}

	
	/// <summary>
	/// Asks the resource invoker for the owner's areas and casts the result to a Rectangle array; a
	/// null result is handled in ResolveBounds.
	/// </summary>
	private static Rectangle[] GetPixelAreas(object owner)
	{
		return (Rectangle[])Resources.GetInvoker().Invoke(Resources.OpenResource(), "iA<AK1,CW_", new object[]
		{
			owner
		});
	}

	
	/// <summary>
	/// Clips the request to the owner's bounds, then returns the first area lying wholly inside
	/// that clip, or the clip itself when none does.
	/// </summary>
	private Rectangle ResolveBounds(Rectangle rectangle)
	{
		Rectangle result = Rectangle.Intersect(rectangle, this.GetTarget().Bounds);
		Rectangle[] array = this.areas;
		if (array == null)
		{
			// The default area is derived from the unclipped request, not from the clipped result.
			array = new Rectangle[]
			{
				RegionCache.GetDefaultArea(rectangle)
			};
		}
		Rectangle[] array3 = array;
		foreach (Rectangle rectangle3 in array3)
		{
			if (Rectangle.Intersect(result, rectangle3) == rectangle3)
			{
				result = rectangle3;
				break;
			}
		}
		return result;
	}

	
	/// <summary>
	/// Picks an area centred in bounds: for large bounds it starts at DefaultSizes.Minimum and
	/// becomes a square of the scaled longer side if that fits both dimensions; otherwise it starts
	/// as a square of the shorter side and takes each scaled dimension that exceeds the minimum
	/// width.
	/// </summary>
	private static Rectangle GetDefaultArea(Rectangle bounds)
	{
		Rectangle area = bounds;
		if (DefaultSizes.IsLarge(bounds))
		{
			area.Size = DefaultSizes.Minimum;
			int side = RegionCache.ScaleSide(Math.Max(bounds.Width, bounds.Height));
			if (side <= bounds.Width && side <= bounds.Height)
			{
				area.Size = new Size(side, side);
			}
		}
		else
		{
			int side = Math.Min(area.Width, area.Height);
			area.Height = side;
			area.Width = side;
			int width = RegionCache.ScaleSide(bounds.Width);
			if (width > DefaultSizes.Minimum.Width)
			{
				area.Width = width;
			}
			int height = RegionCache.ScaleSide(bounds.Height);
			if (height > DefaultSizes.Minimum.Width)
			{
				area.Height = height;
			}
		}
		// Centring example: bounds 100 wide with an area 40 wide move X right by (100-40)/2 = 30.
		area.X += (bounds.Width - area.Width) / 2;
		area.Y += (bounds.Height - area.Height) / 2;
		return area;
	}

	
	/// <summary>
	/// Returns 4% of length when that reaches the minimum width, else the minimum width, else
	/// length itself when shorter; with a minimum width of 16, lengths 1000, 200 and 10 give 40, 16
	/// and 10.
	/// </summary>
	private static int ScaleSide(int length)
	{
		double scaled = length * 0.04;
		Size minimum = DefaultSizes.Minimum;
		if (scaled >= minimum.Width)
		{
			return (int)scaled;
		}
		if (length >= minimum.Width)
		{
			return minimum.Width;
		}
		return length;
	}

	
	/// <summary>
	/// Finds an IntTile with exactly these bounds by a linear scan under syncRoot, adding a new one
	/// only when create is set; null means no such tile exists yet.
	/// </summary>
	private RegionCache.IntTile GetIntTile(Rectangle rectangle, bool create)
	{
		RegionCache.IntTile result = null;
		lock (this.syncRoot)
		{
			foreach (RegionCache.TileBase item in this.tiles)
			{
				RegionCache.IntTile tile = item as RegionCache.IntTile;
				if (tile != null && tile.GetBounds() == rectangle)
				{
					result = tile;
					break;
				}
			}
			if (result == null && create)
			{
				RegionCache.IntTile tile2 = new RegionCache.IntTile(rectangle);
				result = tile2;
				this.tiles.Add(tile2);
			}
		}
		return result;
	}

	
	private RegionCache.LongTile GetLongTile(Rectangle rectangle, bool create)
	{
		RegionCache.LongTile result = null;
		lock (this.syncRoot)
		{
			foreach (RegionCache.TileBase item in this.tiles)
			{
				RegionCache.LongTile tile = item as RegionCache.LongTile;
				if (tile != null && tile.GetBounds() == rectangle)
				{
					result = tile;
					break;
				}
			}
			if (result == null && create)
			{
				RegionCache.LongTile tile2 = new RegionCache.LongTile(rectangle);
				result = tile2;
				this.tiles.Add(tile2);
			}
		}
		return result;
	}

	
	private RegionCache.ByteTile GetByteTile(Rectangle rectangle, RawDataSettings settings, bool create)
	{
		RegionCache.ByteTile result = null;
		lock (this.syncRoot)
		{
			foreach (RegionCache.TileBase item in this.tiles)
			{
				RegionCache.ByteTile tile = item as RegionCache.ByteTile;
				// A byte tile matches on both format and bounds, so one rectangle can hold
				// separate tiles for different pixel formats.
				if (tile != null && tile.GetPixelFormat() == settings.PixelDataFormat && tile.GetBounds() == rectangle)
				{
					result = tile;
					break;
				}
			}
			if (result == null && create)
			{
				RegionCache.ByteTile tile2 = new RegionCache.ByteTile(rectangle, settings.PixelDataFormat);
				result = tile2;
				this.tiles.Add(tile2);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Base for tiles whose data is a flat element array of the caller's element type, so
	/// Array.Copy can move whole rows.
	/// </summary>
	private abstract class PixelTile : RegionCache.TileBase
	{
		
		protected PixelTile(Rectangle rectangle) : base(rectangle)
		{
		}

		
		protected void ReadPixels(Rectangle source, Array buffer, Array target)
		{
			Rectangle targetBounds = default(Rectangle);
			lock (this.tileLock)
			{
				foreach (Rectangle item in this.GetVisibleRects(source))
				{
					targetBounds = item;
					RegionCache.PixelTile.CopyRect(target, this.GetBounds(), buffer, source, targetBounds);
				}
			}
		}

		
		/// <summary>
		/// Copies buffer, laid out over source, into the part of the tile it overlaps, then marks
		/// that part written.
		/// </summary>
		protected void WritePixels(Rectangle source, Array buffer, Array target)
		{
			Rectangle rectangle = Rectangle.Intersect(this.GetBounds(), source);
			if (rectangle.Width > 0)
			{
				if (rectangle.Height > 0)
				{
					lock (this.tileLock)
					{
						RegionCache.PixelTile.CopyRect(buffer, source, target, this.GetBounds(), rectangle);
						this.UpdateSpans(rectangle);
					}
				}
			}
		}

		
		private static void CopyRect(Array source, Rectangle sourceBounds, Array destination, Rectangle destinationBounds, Rectangle targetBounds)
		{
			int width = sourceBounds.Width;
			int width2 = destinationBounds.Width;
			int width3 = targetBounds.Width;
			int num = (targetBounds.Top - sourceBounds.Top) * sourceBounds.Width + (targetBounds.Left - sourceBounds.Left);
			int num2 = (targetBounds.Top - destinationBounds.Top) * destinationBounds.Width + (targetBounds.Left - destinationBounds.Left);
			if (width3 > 0)
			{
				for (int i = targetBounds.Top; i < targetBounds.Bottom; i++)
				{
					Array.Copy(source, num, destination, num2, width3);
					num += width;
					num2 += width2;
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps a tile's bounds and which pixels have been written, either as the whole tile (covered)
	/// or per row in rows.
	/// </summary>
	private abstract class TileBase
	{
	    /// <summary>
	    /// Per-row written state: Complete for the full tile width, else Spans as left,right pairs
	    /// with right exclusive, kept sorted so BinarySearch can place new spans.
	    /// </summary>
	    internal struct RowSpan
	    {
	        public bool Complete;

	        public int[] Spans;
	        
	    }

	    private readonly Rectangle bounds;

	    private readonly Dictionary<int, RowSpan> rows = new Dictionary<int, RowSpan>();

	    /// <summary>
	    /// Set to the tile bounds once a single write covers the whole tile; after that spans are
	    /// neither updated nor consulted.
	    /// </summary>
	    private Rectangle covered = Rectangle.Empty;

	    protected readonly object tileLock = new object();
	    protected TileBase(Rectangle rectangle)
		{
			this.bounds = rectangle;
		}
		
		public Rectangle GetBounds()
		{
			return this.bounds;
		}
		
		public bool HasVisibleRegion(Rectangle rectangle)
		{
			lock (this.tileLock)
			{
				return this.GetVisibleRects(rectangle).Count > 0;
			}
		}

		/// <summary>
		/// A write equal to the tile marks everything covered; a full-width write marks its rows
		/// Complete; otherwise the new span is merged into the row's pairs, and a row whose single
		/// pair spans the tile width becomes Complete.
		/// </summary>
		protected void UpdateSpans(Rectangle targetBounds)
		{
			if (this.covered != this.GetBounds())
			{
				if (targetBounds == this.GetBounds())
				{
					this.covered = this.GetBounds();
					return;
				}
				bool flag = targetBounds.Left == this.GetBounds().Left && targetBounds.Right == this.GetBounds().Right;
				int left = targetBounds.Left;
				int right = targetBounds.Right;
				for (int i = targetBounds.Top; i < targetBounds.Bottom; i++)
				{
					RowSpan value = default(RowSpan);
					if (this.rows.ContainsKey(i))
					{
						value = this.rows[i];
					}
					if (flag)
					{
						value.Complete = true;
						value.Spans = null;
					}
					else if (!value.Complete)
					{
						int[] array = value.Spans;
						if (array == null)
						{
							array = new int[]
							{
								left,
								right
							};
						}
						else
						{
							// Positions of left and right among the pair edges, complemented to
							// insertion points when absent, decide which neighbouring pairs merge;
							// e.g. spans [2,5] plus a write from 5 to 8: left is found at 1 and
							// moved to 0, right inserts at 2, giving the single pair [2,8].
							int num = Array.BinarySearch<int>(array, left);
							int num2 = Array.BinarySearch<int>(array, right);
							if (num < 0)
							{
								num = ~num;
							}
							if (num2 < 0)
							{
								num2 = ~num2;
							}
							int num3 = num2;
							if (num3 < array.Length && num2 % 2 == 0)
							{
								if (array[num3] == right)
								{
									num3++;
								}
								else if (num3 > 0)
								{
									num3--;
								}
							}
							int num4 = num;
							if (num < array.Length && num % 2 != 0 && num > 0)
							{
								num4--;
							}
							int num5 = right;
							if (num3 > 0 && num3 < array.Length)
							{
								num5 = Math.Max(array[num3], num5);
							}
							int num6 = left;
							if (num4 < array.Length)
							{
								num6 = Math.Min(array[num4], num6);
							}
							int num7 = 0;
							if (num4 > 0)
							{
								num7 = num4;
							}
							int num8 = 0;
							if (num3 > 0 && num3 < array.Length - 2)
							{
								num8 = array.Length - num3 - 1;
							}
							else if (num3 == 0)
							{
								num8 = array.Length;
							}
							int[] array2 = new int[num7 + num8 + 2];
							if (num7 > 0)
							{
								Array.Copy(array, 0, array2, 0, num7);
							}
							if (num8 > 0)
							{
								Array.Copy(array, array.Length - num8, array2, array2.Length - num8, num8);
							}
							array2[num7] = num6;
							array2[num7 + 1] = num5;
							array = array2;
							if (array.Length == 2)
							{
								bool flag2;
								if (array[0] == this.GetBounds().Left)
								{
									Rectangle rectangle2 = this.GetBounds();
									flag2 = (array[1] == rectangle2.Right);
								}
								else
								{
									flag2 = false;
								}
								if (flag2)
								{
									array = null;
									value.Complete = true;
								}
							}
						}
						value.Spans = array;
					}
					this.rows[i] = value;
				}
			}
		}

		/// <summary>
		/// Returns one-pixel-high rectangles for the written parts of the request, or the whole
		/// clipped request once the tile is covered; rows with no entry add nothing, and an empty
		/// clip returns an empty list.
		/// </summary>
		protected List<Rectangle> GetVisibleRects(Rectangle rectangle)
		{
			List<Rectangle> list = new List<Rectangle>();
			Rectangle rectangle3 = Rectangle.Intersect(rectangle, this.GetBounds());
			if (rectangle3.Width > 0)
			{
				if (rectangle3.Height > 0)
				{
					if (this.covered == this.GetBounds())
					{
						list.Add(rectangle3);
					}
					else
					{
						int left = rectangle3.Left;
						int right = rectangle3.Right;
						int top = rectangle3.Top;
						int bottom = rectangle3.Bottom;
						int num = right - left;
					    int j;
						for (int i = top; i < bottom; i = j + 1)
						{
						    j = i;
							if (this.rows.ContainsKey(i))
							{
								RowSpan span = this.rows[i];
								if (span.Complete)
								{
									Rectangle source = new Rectangle(left, i, num, 1);
									Rectangle r2 = Rectangle.Intersect(source, rectangle);
									if (r2.Width > 0 && r2.Height > 0)
									{
										list.Add(r2);
									}
								}
								else
								{
									int[] spans = span.Spans;
									for (int k = 0; k < spans.Length / 2; k++)
									{
										int num2 = spans[k * 2];
										int num3 = spans[k * 2 + 1];
										Rectangle source2 = Rectangle.FromLeftTopRightBottom(num2, i, num3, i + 1);
										Rectangle r2 = Rectangle.Intersect(source2, rectangle);
										if (r2.Width > 0 && r2.Height > 0)
										{
											list.Add(r2);
										}
									}
								}
							}
						}
					}
				}
			}
			return list;
		}
	}
}
