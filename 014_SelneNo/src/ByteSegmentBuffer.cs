/*
 * Keeps a list of views onto byte arrays, each view being an array, an offset and a count, with
 * one view current at a time. Append makes a new view current and reuses a slot left behind by
 * Undo instead of allocating a new one. Undo steps back one view. The indexer and CurrentLength
 * always work on the current view only.
 */
using System;
using System.Collections.Generic;

internal sealed class ByteSegmentBuffer
{
	private sealed class Segment
	{
		public byte[] data;

		public int offset;

		public int count;
	}

	public byte this[int index]
	{
		get
		{
			// Index 0 maps to data[offset]. With offset 4 and count 3, index 2 reads data[6], and
			// index 3 throws.
			if (index >= GetCurrent().count)
			{
				throw new IndexOutOfRangeException();
			}
			return GetCurrent().data[GetCurrent().offset + index];
		}
		set
		{
			if (index >= GetCurrent().count)
			{
				throw new IndexOutOfRangeException();
			}
			GetCurrent().data[GetCurrent().offset + index] = value;
		}
	}

	private List<ByteSegmentBuffer.Segment> segments = new List<ByteSegmentBuffer.Segment>();

	/// <summary>
	/// Both indices start at -1, so any access before the first Append fails on segments[-1].
	/// lastIndex is the highest slot ever created.
	/// </summary>
	private int currentIndex = -1;

	private int lastIndex = -1;

	public ByteSegmentBuffer()
	{
	}

	public ByteSegmentBuffer(byte[] data)
	{
		this.Append(data);
	}

	public ByteSegmentBuffer(byte[] data, int offset, int count)
	{
		this.Append(data, offset, count);
	}

	public void Append(byte[] data)
	{
		this.Append(data, 0, data.Length);
	}

	/// <summary>
	/// The array reference is stored as given; the bytes are not copied, so later changes to the
	/// array show through the indexer.
	/// </summary>
	public void Append(byte[] data, int offset, int count)
	{
		this.currentIndex++;
		// After an Undo, currentIndex is still at or below lastIndex, so the existing slot is
		// overwritten instead of a new one being added.
		if (this.currentIndex > this.lastIndex)
		{
			this.lastIndex++;
			this.segments.Add(new ByteSegmentBuffer.Segment());
		}
		this.GetCurrent().data = data;
		this.GetCurrent().offset = offset;
		this.GetCurrent().count = count;
	}

	public void Undo()
	{
		// Undo stops at index 0, so the first appended view can never be undone.
		if (this.currentIndex > 0)
		{
			this.currentIndex--;
		}
	}

	private ByteSegmentBuffer.Segment GetCurrent()
	{
		return this.segments[this.currentIndex];
	}

	/// <summary>
	/// This is the count of the current view only, not the total across all views.
	/// </summary>
	public long CurrentLength()
	{
		ByteSegmentBuffer.Segment segment = this.segments[this.currentIndex];
		return segment.count;
	}
}
