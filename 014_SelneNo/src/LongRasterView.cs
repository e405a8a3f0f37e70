using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SelneNo;

/// <summary>
/// Represents a view over a rectangular region of 8-byte numbers.
/// </summary>
internal sealed class LongRasterView : MatrixViewBase<IList<long>>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="LongRasterView" /> class.
	/// </summary>
	/// <param name="area">The viewed area.</param>
	/// <param name="order">The pixel order.</param>
	/// <param name="source">The data source.</param>
	public LongRasterView(Rectangle area, PixelOrder order, DataSource source)
		: base(area, order, source)
	{
		if (order == PixelOrder.Normal)
		{
			values = source.GetLongValues();
		}
		else
		{
			values = source.GetReversedLongValues();
		}
	}

	public override int ElementSize
	{
		get
		{
			return 8;
		}
	}

	public override Type ElementType
	{
		get
		{
			return typeof(long);
		}
	}

	/// <summary>
	/// Returns the specific value from this view.
	/// </summary>
	/// <param name="index">The index of the value to get.</param>
	/// <returns>The value</returns>
	[IndexerName("Indexer")]
	public long this[int index]
	{
		get
		{
			// Rows use columnCount, while data rows are rowStride apart and start at dataOffset.
			this.rowIndex = index / columnCount;
			this.columnIndex = index % columnCount;
			// Positions outside the real width and height read as 0 instead of touching the data.
			if (this.alwaysInside || (this.columnIndex < width && this.rowIndex < height))
			{
				this.dataIndex = dataOffset + (this.rowIndex * rowStride) + this.columnIndex;
				return this.values[dataIndex];
			}

			return 0;
		}
	}

	/// <summary>
	/// Copies the elements of this view into another array.
	/// </summary>
	/// <param name="index">The zero-based index in the view at which copying begins.</param>
	/// <param name="destinationArray">The destination array.</param>
	/// <param name="destinationIndex">The zero-based index in the destination array at which copying begins.</param>
	/// <param name="length">The number of array elements to copy.</param>
	public void CopyTo(int index, long[] destinationArray, int destinationIndex, int length)
	{
		for (int q = 0; q < length; ++q)
		{
			destinationArray[destinationIndex + q] = this[index + q];
		}
	}

	public override void CopyTo(int index, System.Array destinationArray, int destinationIndex, int length)
	{
		// A destination that is not a long[] becomes null and fails on the first write.
		this.CopyTo(index, destinationArray as long[], destinationIndex, length);
	}
}
