/*
 * Keeps a jagged array created once by a caller-supplied allocator and hands out slices of its
 * rows. A request past the end is reported to the optional observer, or throws when no observer is
 * set.
 */
using System;
internal sealed class JaggedBuffer<T0>
{
	internal delegate T0[][] Allocator(int rowCount, int rowLength);

	private ContextBase5 observer;

	private T0[][] rows;

	internal JaggedBuffer(int rowCount, int rowLength, Allocator allocator)
	{
		observer = null;
		rows = allocator(rowCount, rowLength);
	}

	public ContextBase5 GetObserver()
	{
		return observer;
	}

	public void SetObserver(ContextBase5 value)
	{
		observer = value;
	}

	public T0[][] GetSegment(int start, int count)
	{
		if (start + count > rows.Length)
		{
			if (observer != null)
			{
				observer.daxj(ErrorCode4.BadBufferAccess);
			}
			else
			{
				throw new System.InvalidOperationException(StringTable2.Lookup(-2076445466));
			}
		}
		// The new outer array refers to the same row arrays, so writes through a segment change
		// the buffer. With 10 rows, start 8 with count 2 is in range, but count 3 is not.
		T0[][] segment = new T0[count][];
		for (int i = 0; i < count; i++)
		{
			segment[i] = rows[start + i];
		}
		return segment;
	}
}
