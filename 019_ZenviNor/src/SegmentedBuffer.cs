using System;
using System.Collections;

/// <summary>
/// Represents a stack of byte segments.
/// </summary>
internal sealed class SegmentedBuffer
{
	private ArrayList retrieversBuffers = new ArrayList();
	/// <summary>
	/// Both indexes start at -1, meaning no segment yet; maxStreamIndex marks the highest Segment
	/// object ever allocated.
	/// </summary>
	private int streamBufferIndex = -1;
	private int maxStreamIndex = -1;

	/// <summary>
	/// Initializes a new instance of the <see cref="SegmentedBuffer"/> class.
	/// </summary>
	public SegmentedBuffer()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SegmentedBuffer"/> class.
	/// </summary>
	/// <param name="data">The data.</param>
	public SegmentedBuffer(byte[] data)
	{
		this.Append(data);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SegmentedBuffer"/> class.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="offset">The offset.</param>
	/// <param name="length">The length.</param>
	public SegmentedBuffer(byte[] data, int offset, int length)
	{
		this.Append(data, offset, length);
	}

	/// <summary>
	/// Pushes the specified data into stack.
	/// </summary>
	/// <param name="data">The data.</param>
	public void Append(byte[] data)
	{
		this.Append(data, 0, data.Length);
	}

	/// <summary>
	/// Pushes the specified data into stack.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="offset">The offset.</param>
	/// <param name="length">The length.</param>
	public void Append(byte[] data, int offset, int length)
	{
		// After a Rewind, existing Segment objects are reused instead of adding new ones, so slots
		// are allocated at most once.
		if (this.streamBufferIndex < this.maxStreamIndex)
		{
			this.streamBufferIndex += 1;
		}
		else
		{
			this.streamBufferIndex += 1;
			this.maxStreamIndex += 1;
			this.retrieversBuffers.Add(new Segment());
		}
		// The array is stored by reference, so writes through the indexer change the caller's
		// array.
		this.GetCurrentRetrieversBuffer().bytes = data;
		this.GetCurrentRetrieversBuffer().offset = offset;
		this.GetCurrentRetrieversBuffer().length = length;
	}

	/// <summary>
	/// Pops this instance.
	/// </summary>
	public void Rewind()
	{
		// Rewind never goes below index 0, so the first segment cannot be removed; on an empty
		// buffer it does nothing.
		if (this.streamBufferIndex > 0)
		{
			this.streamBufferIndex--;
		}
	}

	/// <summary>
	/// Before any Append the index is -1, so this and GetCurrentLength throw on an empty buffer.
	/// </summary>
	private Segment GetCurrentRetrieversBuffer()
	{
		return ((Segment)this.retrieversBuffers[this.streamBufferIndex]);
	}

	/// <summary>
	/// Gets the length of the current segment.
	/// </summary>
	public long GetCurrentLength()
	{
		return ((Segment)this.retrieversBuffers[this.streamBufferIndex]).length;
	}

	/// <summary>
	/// Gets or sets a byte in the current segment.
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("ByteIndexer")]
	public byte this[int index]
	{
		get
		{
			// Only the upper bound is checked; a negative index reaches the array with offset
			// added and fails only outside its bounds.
			if (index >= GetCurrentRetrieversBuffer().length)
			{
				throw new IndexOutOfRangeException();
			}
			return GetCurrentRetrieversBuffer().bytes[GetCurrentRetrieversBuffer().offset + index];
		}
		set
		{
			if (index >= GetCurrentRetrieversBuffer().length)
			{
				throw new IndexOutOfRangeException();
			}
			GetCurrentRetrieversBuffer().bytes[GetCurrentRetrieversBuffer().offset + index] = value;
		}
	}

	private sealed class Segment
	{
		public byte[] bytes;
		public int offset;
		public int length;
	}
}
