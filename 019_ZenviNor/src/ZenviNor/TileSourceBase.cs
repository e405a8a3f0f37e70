/*
 * Gathers pixel data either for the whole bounds or for partial rectangles. Partial reads are
 * copied into a lazily created cache, which GetTiles later turns into tiles. The cache is disposed
 * along with the object's managed resources, and the dirty flag is only stored here.
 */
using System;
using System.Collections.Generic;
namespace ZenviNor
{
	internal abstract partial class TileSourceBase : ShapeBase
	{
		private PixelBuffer8<int> tileCache;
		private bool isDirty;
		public bool GetDirty()
		{
			return this.isDirty;
		}
		public void SetDirty(bool value)
		{
			isDirty = value;
		}
		protected PixelBuffer8<int> GetTileCache()
		{
			return this.tileCache;
		}
		public IEnumerable<BoundsBuffer> ReadTiles(Rectangle rect, int[] data)
		{
			if (rect == GetBounds())
			{
				return ProcessTiles(data);
			}
			if (tileCache == null)
			{
				tileCache = CreateTileCache();
			}
			// When the left edge and width match the cache, the target rows are contiguous, so one
			// copy starting at (Top − cache Top) × Width covers the whole block. Otherwise rows
			// are copied one by one. Example: with a cache at (0, 0, 100, 50) and rect (10, 5, 20,
			// 3), row 1 lands at offset 6 × 100 + 10 = 610 and copies 20 values. Long arithmetic
			// keeps large offsets from overflowing int.
			if (rect.Left == tileCache.GetBounds().Left && rect.Width == tileCache.GetBounds().Width)
			{
				MemoryUtility.CopyList((IList<int>)data, 0L, (IList<int>)tileCache, ((long)(rect.Top - tileCache.GetBounds().Top) * (long)rect.Width), (long)rect.Width * (long)rect.Height);
			}
			else
			{
				for (int i = 0; i < rect.Height; i++)
				{
					MemoryUtility.CopyList((IList<int>)data, (long)i * (long)rect.Width, (IList<int>)tileCache, ((long)(rect.Top + i - tileCache.GetBounds().Top) * tileCache.GetBounds().Width + rect.Left) - tileCache.GetBounds().Left, rect.Width);
				}
			}
			return null;
		}
		public virtual void OnReset()
		{
		}
		public virtual IEnumerable<BoundsBuffer> GetTiles()
		{
			// Returns null until a partial ReadTiles call has created the cache.
			if (tileCache == null)
			{
				return null;
			}
			return ProcessTiles(tileCache.GetValues());
		}
		protected static BoundsBuffer CreateTile(BufferSegment3<int> tile)
		{
			return new BoundsBuffer(tile.Bounds, tile.Data);
		}
		protected override void ReleaseManagedResources()
		{
			IDisposable disposable = tileCache;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			base.ReleaseManagedResources();
		}
	}
}
