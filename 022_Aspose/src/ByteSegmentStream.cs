/*
 * Wraps a byte array as a stream window, tracking position, window start, data end and capacity.
 * An array it allocates itself starts empty, writable and expandable; a caller's array, whole or
 * sliced, keeps a fixed size, and the caller chooses whether it is writable.
 */
using System;

internal sealed class ByteSegmentStream : PositionalStreamBase, IDisposable
{
	private byte[] buffer;

	private int position;

	private int origin;

	private int length;

	private int capacity;

	private bool expandable;

	private bool writable;

	private bool isOpen;

	private bool exposable;

	public ByteSegmentStream()
		: this(0)
	{
	}

	public ByteSegmentStream(int capacity)
	{
		if (capacity < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		buffer = new byte[capacity];
		this.capacity = capacity;
		expandable = true;
		writable = true;
		position = 0;
		isOpen = true;
	}

	public ByteSegmentStream(byte[] buffer)
		: this(buffer, true)
	{
	}

	public ByteSegmentStream(byte[] buffer, bool writable)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException();
		}
		this.buffer = buffer;
		length = (capacity = buffer.Length);
		this.writable = writable;
		position = 0;
		isOpen = true;
	}

	public ByteSegmentStream(byte[] buffer, int index, int count)
		: this(buffer, index, count, true)
	{
	}

	public ByteSegmentStream(byte[] buffer, int index, int count, bool writable)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException();
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException();
		}
		// Written as a subtraction so that a large index plus count cannot overflow int.
		if (buffer.Length - index < count)
		{
			throw new ArgumentException();
		}
		this.buffer = buffer;
		position = (origin = index);
		// length and capacity are absolute end offsets into buffer, not counts: index 4 and count
		// 10 give origin and position 4, length and capacity 14.
		length = (capacity = index + count);
		this.writable = writable;
		expandable = false;
		isOpen = true;
	}
}
