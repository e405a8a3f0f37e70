/*
 * Sizes arrays, grids and tiles so that no single buffer exceeds a byte limit. The limit is
 * ArrayCopier.MaxBufferSize when that is positive and under 84000, and 84000 otherwise. Each
 * method converts the request to bytes with SizeCalculator.SizeOfType. When the request is over
 * the limit, it shrinks to as many whole rows as fit, or else to one partial row.
 */
using System;

internal sealed class ArrayAllocator : AllocatorBase
{
	public long MaxCount<T>(long count)
	{
		int limit = GetBufferLimit();
		int elementSize = SizeCalculator.SizeOfType(typeof(T));
		// With the 84000 byte limit and 8-byte elements this gives 10500, so a request for 20000
		// yields 10500.
		return Math.Min(limit / elementSize, count);
	}

	public T[] AllocateArray<T>(long count)
	{
		return new T[MaxCount<T>(count)];
	}

	public Grid<T> CreateMatrix<T>(int width, int height)
	{
		long count = (long)width * height;
		long bytes = count * SizeCalculator.SizeOfType(typeof(T));
		int limit = GetBufferLimit();
		if (bytes <= limit)
		{
			T[] buffer = new T[count];
			return new Grid<T>(width, height, buffer);
		}
		int maxCount = limit / SizeCalculator.SizeOfType(typeof(T));
		int rows = maxCount / width;
		if (rows > 0)
		{
			T[] rowBuffer = new T[maxCount];
			return new Grid<T>(width, rows, rowBuffer);
		}
		// Reached when even one full row is larger than the limit.
		T[] partialBuffer = new T[maxCount];
		return new Grid<T>(maxCount % width, 1, partialBuffer);
	}

	public bool Fits(ulong size)
	{
		return size <= (ulong)GetBufferLimit();
	}

	public TileIterator CreateTile<T>(IntRect rect)
	{
		long bytes = (long)rect.GetWidth() * rect.GetHeight() * SizeCalculator.SizeOfType(typeof(T));
		int limit = GetBufferLimit();
		if (bytes <= limit)
		{
			return new TileIterator(rect, rect.GetWidth(), rect.GetHeight());
		}
		int maxCount = limit / SizeCalculator.SizeOfType(typeof(T));
		int rows = maxCount / rect.GetWidth();
		if (rows > 0)
		{
			return new TileIterator(rect, rect.GetWidth(), rows);
		}
		int partialWidth = maxCount % rect.GetWidth();
		return new TileIterator(rect, partialWidth, 1);
	}

	private int GetBufferLimit()
	{
		if (ArrayCopier.MaxBufferSize() > 0 && ArrayCopier.MaxBufferSize() < 84000)
		{
			return ArrayCopier.MaxBufferSize();
		}
		return 84000;
	}
}
