/*
 * Abstract image filter that keeps a buffer of long values, created on first use by
 * CreateRowBuffer, and moves region data between that buffer and a caller's array. ReadRegion
 * passes whole-bounds requests to wfz. Any other rectangle is addressed by its offset from the
 * buffer's bounds: one block copy when the rectangle spans full buffer rows, otherwise one copy
 * per row. A dirty flag is kept for callers to get and set. Disposal releases the buffer before
 * the base resources.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal abstract partial class CachedRowFilter : ImageFilter
{
	#region 字段

	private RasterBuffer2<long> cachedRows;

	private bool dirty;

	#endregion

	#region 构造函数

	protected CachedRowFilter(FilterOptionsBase filterOptions)
		: base(filterOptions)
	{
	}

	#endregion

	#region 方法

	public bool GetDirty()
	{
		return dirty;
	}

	public void SetDirty(bool value)
	{
		dirty = value;
	}

	protected RasterBuffer2<long> GetCachedRows()
	{
		return cachedRows;
	}

	public IEnumerable<BoundedBuffer2> ReadRegion(Rectangle rect, long[] args)
	{
		// A request for exactly GetBounds() never touches the row buffer and returns wfz(args)
		// directly.
		if (rect == GetBounds())
		{
			return wfz(args);
		}

		if (cachedRows == null)
		{
			cachedRows = CreateRowBuffer();
		}

		//如果为整行（宽相等）.
		if (rect.Left == cachedRows.GetBounds().Left && rect.Width == cachedRows.GetBounds().Width)
		{
			//直接拷贝.
			ArrayCopier.CopyList<long>(args, 0L, (IList<long>)cachedRows, (long)(rect.Top - cachedRows.GetBounds().Top) * rect.Width, (long)rect.Width * rect.Height);
		}
		else
		{
			//按行分拷贝.
            for (int row = 0; row < rect.Height; row++)
            {
                // Row offsets count from the buffer's top-left corner. For buffer bounds left 0,
                // top 10, width 100 and a rectangle at left 5, top 12, row 0 starts at (12 + 0 -
                // 10) * 100 + 5 = 205 in the buffer and at 0 in args.
                ArrayCopier.CopyList<long>(args, (long)row * rect.Width,
                    (IList<long>)cachedRows,
                    (long)(rect.Top + row - cachedRows.GetBounds().Top) * cachedRows.GetBounds().Width + rect.Left - cachedRows.GetBounds().Left,
                    (long)rect.Width);
            }
		}

		// Both copy paths end with null; only the whole-bounds path returns buffers.
		return null;
	}

	public virtual IEnumerable<BoundedBuffer2> GetAllRows()
	{
		if (cachedRows == null)
			return null;
		return wfz(cachedRows.GetItems());
	}

	protected static BoundedBuffer2 CreateRange(BufferRegion<long> range)
	{
		return new BoundedBuffer2(range.Bounds, range.Data);
	}

	/// <summary>
	/// 资源释放
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		// The null-conditional call lets a filter that never created its buffer still release its
		// base resources.
		IDisposable rows = this.cachedRows;
		rows?.Dispose();
		base.ReleaseManagedResources();
	}


	#endregion
}
