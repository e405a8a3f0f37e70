/*
 * Collects pixels for a filter in a lazily created cache. A region equal to the filter bounds is
 * filtered at once, while a smaller region is copied into the cache and returns null.
 * GetCachedPixels later filters the whole cache, and the cache is disposed along with the filter.
 */
using System.Collections.Generic;

internal abstract partial class RegionCachingFilter : ImageFilter
{
	private RasterBuffer2<int> cache;

	private bool cacheValid;

	protected RegionCachingFilter(SelneNo.ImageFilters.FilterOptions.FilterOptionsBase options) : base(options)
	{
	}

	public bool IsCacheValid()
	{
		return cacheValid;
	}

	public void SetCacheValid(bool value)
	{
		cacheValid = value;
	}

	protected RasterBuffer2<int> GetCache()
	{
		return cache;
	}

	public IEnumerable<PixelBlock> CopyRegion(SelneNo.Rectangle area, int[] pixels)
	{
		if (area == GetBounds())
		{
			return FilterPixels(pixels);
		}
		if (cache == null)
		{
			cache = CreateCache();
		}
		// When the region spans the cache's full width, its rows are contiguous, so one copy is
		// enough; e.g. width 100 starting 20 rows below the cache top begins at index 2000.
		if (area.Left == cache.GetBounds().Left && area.Width == cache.GetBounds().Width)
		{
			ArrayCopier.CopyList<int>(pixels, 0L, (IList<int>)cache, (long)(area.Top - cache.GetBounds().Top) * area.Width, (long)area.Width * area.Height);
		}
		else
		{
			// Otherwise each row starts at (row offset × cache width) plus the column offset from
			// the cache's left edge.
			for (int row = 0; row < area.Height; row++)
			{
				ArrayCopier.CopyList<int>(pixels, (long)row * area.Width, (IList<int>)cache, (long)(area.Top + row - cache.GetBounds().Top) * cache.GetBounds().Width + area.Left - cache.GetBounds().Left, (long)area.Width);
			}
		}
		return null;
	}

	public virtual IEnumerable<PixelBlock> GetCachedPixels()
	{
		if (cache == null)
		{
			return null;
		}
		return FilterPixels(cache.GetItems());
	}

	protected static PixelBlock ToRegion(BufferRegion<int> region)
	{
		return new PixelBlock(region.Bounds, region.Data);
	}

	protected override void ReleaseManagedResources()
	{
		System.IDisposable disposable = cache;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		base.ReleaseManagedResources();
	}
}
