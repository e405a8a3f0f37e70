/*
 * Holds a rectangle's data in a flat array of type T and fills it from source arrays that cover
 * other rectangles. CopyRegion shifts each incoming rectangle by a fixed offset. When the shifted
 * rectangle equals the bounds exactly, the source array becomes the buffer. On a partial overlap,
 * a width-by-height buffer is allocated once and the overlap is copied in through ArrayHelper2.
 * Sources that do not overlap are ignored.
 */
using System;

internal class RectangularArrayBuffer<T>
	where T : class, System.Collections.IList
{
	private readonly SelneNo.Point offset;

	private SelneNo.Rectangle bounds;

	private T buffer;

	public RectangularArrayBuffer(SelneNo.Rectangle bounds, SelneNo.Point offset = default(SelneNo.Point))
	{
		this.bounds = bounds;
		this.offset = offset;
	}

	public SelneNo.Rectangle Bounds()
	{
		return bounds;
	}

	public T Buffer()
	{
		return buffer;
	}

	private void SetBuffer(T value)
	{
		buffer = value;
	}

	protected virtual long ElementCount()
	{
		return (long)bounds.Width * (long)bounds.Height;
	}

	protected virtual void CopyRegion(SelneNo.Rectangle rect, Array toFill, SelneNo.Point from, SelneNo.Point to)
	{
		SelneNo.Rectangle r = rect;
		int num = r.X;
		SelneNo.Point p = offset;
		r.X = num + p.X;
		int num2 = r.Y;
		p = offset;
		r.Y = num2 + p.Y;
		if (r.Equals(bounds))
		{
			// The source array itself becomes the buffer without a copy, so later writes to it
			// show through.
			SetBuffer(toFill as T);
		}
		else
		{
			SelneNo.Rectangle rectangle = SelneNo.Rectangle.Intersect(bounds, r);
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				T current = Buffer();
				if (current == null)
				{
					// The buffer is allocated only on the first partial copy and then reused.
					current = CreateBuffer() as T;
				}
				SetBuffer(current);
				CopyRegionData(toFill, r);
			}
		}
	}

	protected virtual void CopyRegionData(Array source, SelneNo.Rectangle sourceBounds)
	{
		ArrayHelper2.CopyRegion(source, sourceBounds, Buffer() as Array, Bounds());
	}

	protected Array CreateBuffer()
	{
		try
		{
			Type typeFromHandle = typeof(T);
			if (!typeFromHandle.IsArray)
			{
				throw new InvalidCastException(string.Format(StringTable.GetString(1522537254), typeFromHandle));
			}
			// The length is a long from ElementCount, e.g. 1000×1000 gives 1,000,000 elements;
			// running out of memory or overflowing is reported as a FrameworkException.
			return Array.CreateInstance(typeFromHandle.GetElementType(), ElementCount());
		}
		catch (Exception ex) when (ex is OutOfMemoryException || ex is OverflowException)
		{
			throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522537228));
		}
	}
}
