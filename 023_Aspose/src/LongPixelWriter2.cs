/*
 * Stores long pixel values into a grid, either in an in-memory buffer or, when there is none, in
 * seekable storage at eight bytes per element. Only long rows are supported; int writes throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

internal sealed class LongPixelWriter2 : GridStorageBase
{
	public LongPixelWriter2(int width, int height)
		: base(new GridPoint(width, height))
	{
	}

	public override void WriteInts(ImageRegion region, int[] values, Extent location, Extent size)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// The element at column c and row r goes to index r + c * GetSize().GetX(). Values are read
	/// row by row from the region-sized array.
	/// </summary>
	public override void WriteLongRows(ImageRegion region, long[] values, Extent location, Extent size)
	{
		int stride = this.GetSize().GetX();
		int width = region.GetWidth();
		int height = region.GetHeight();
		int top = region.GetTop();
		int left = region.GetLeft();
		IList<long> list = this.GetBuffer();
		if (list != null)
		{
			for (int i = 0; i < width; i++)
			{
				int columnOffset = (i + left) * stride;
				for (int j = 0; j < height; j++)
				{
					int row = j + top;
					list[row + columnOffset] = values[i + j * width];
				}
			}
		}
		else
		{
			int index = 0;
			for (int k = 0; k < height; k++)
			{
				int row = k + top;
				for (int l = 0; l < width; l++)
				{
					int columnOffset = (l + left) * stride;
					// Storage positions are element index times 8, and each value is written as
					// BitConverter's eight bytes in host byte order.
					int position = (row + columnOffset) * 8;
					this.GetStorage().Seek(position, SeekMode.Begin);
					this.GetStorage().Write(BitConverter.GetBytes(values[index++]), 0, 8);
				}
			}
		}
	}
}
