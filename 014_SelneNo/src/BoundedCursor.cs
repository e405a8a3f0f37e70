/*
 * Tracks a window over a shared byte buffer as an offset plus an optional length limit, and
 * subclasses build nested windows through Slice. A child window shares the parent's source and
 * adds the parent's offset to its own start. Remaining clips by the buffer's length and
 * MaxRemaining by its capacity, each also by the limit.
 */
using System;

internal abstract class BoundedCursor
{
	internal ByteBufferBase source;

	protected static int Unlimited = 2147483647;

	private int offset;

	private int limit = Unlimited;

	protected BoundedCursor(ByteBufferBase buffer)
	{
		buffer.GetLength();
		source = buffer;
	}

	protected BoundedCursor(BoundedCursor parent, int start, int length)
		: this(parent.source)
	{
		Advance(parent.offset + start, length);
	}

	protected BoundedCursor(BoundedCursor parent, int start)
		: this(parent.source)
	{
		// An unlimited parent gives an unlimited child; otherwise the child keeps what is left of
		// the parent's limit, e.g. limit 100 and start 30 give 70.
		Advance(parent.offset + start, (parent.limit == Unlimited) ? Unlimited : (parent.limit - start));
	}

	public abstract BoundedCursor Slice(int start, int length);

	public abstract BoundedCursor Slice(int start);

	public bool Advance(int count, int length)
	{
		// Checked against capacity, not current length; the long sum keeps count plus length from
		// overflowing.
		if ((length == Unlimited ? count : (long)count + length) > MaxRemaining() || count < 0 || length < 0)
		{
			return false;
		}
		offset += count;
		// The limit is replaced, not narrowed.
		limit = length;
		return true;
	}

	public bool Advance(int count)
	{
		if (count > MaxRemaining() || count < 0)
		{
			return false;
		}
		offset += count;
		return true;
	}

	public int Remaining()
	{
		return Math.Min(source.GetLength() - offset, limit);
	}

	public int MaxRemaining()
	{
		return Math.Min(source.GetCapacity() - offset, limit);
	}

	protected int ToAbsoluteIndex(int index)
	{
		return index + offset;
	}

	protected int ClampLength(int index, int length)
	{
		return Math.Min(length, limit - index);
	}
}
