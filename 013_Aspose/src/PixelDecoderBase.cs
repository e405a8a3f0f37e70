/*
 * Decodes a packed bit stream of fixed-width samples, delivered in arbitrary byte chunks through
 * Write, into pixels of a target region, with each row padded to a whole byte. bitPosition tracks
 * the absolute bit in the image stream and determines the current row and column; skipBytes drops
 * the rows above the region. When a chunk ends partway through a sample, or the output capacity
 * runs out, the leftover bytes are kept as pending data, to be joined with the next chunk or
 * drained with TryFlush. Subclasses decode samples in WriteRow and may watch skipped pixels
 * through BeginRun and WriteBytes.
 */
using System;

internal abstract class PixelDecoderBase : BitReader
{
	private readonly int bitsPerSample;

	private readonly int width;

	private readonly int height;

	private readonly long rowBits;

	private readonly long padBits;

	private byte[] pendingBuffer;

	private int pendingLength;

	private int pendingOffset;

	private int pendingBitOffset;

	private long pendingBits;

	private int skipBytes;

	private long stopPosition;

	private BlockRegion region;

	private int bytesProcessed;

	private long bitPosition;

	private int cursor;

	private uint flags;

	protected PixelDecoderBase(int bitsPerSample, int width, int height, BlockRegion region)
	{
		this.width = width;
		this.height = height;
		// Example: width 5 at 3 bits per sample gives 15 bits, so padBits is 1 and rowBits is 16;
		// a region whose top is 2 then skips 4 bytes.
		long bits = (long)this.width * (long)bitsPerSample;
		this.padBits = (8 - bits % 8) % 8;
		this.rowBits = (bits + 7) / 8 * 8;
		this.bitsPerSample = bitsPerSample;
		this.region = region;
		skipBytes = (int)((long)this.region.Top() * this.rowBits / 8);
	}

	public ColorBuffer GetPosition()
	{
		int row = (int)(bitPosition / rowBits);
		return new ColorBuffer((int)(bitPosition % rowBits / bitsPerSample), row);
	}

	public int GetBytesProcessed()
	{
		return bytesProcessed;
	}

	protected int BitsPerSample()
	{
		return bitsPerSample;
	}

	public bool HasPendingData()
	{
		return pendingBuffer != null;
	}

	public int Cursor()
	{
		return cursor;
	}

	public void SetCursor(int value)
	{
		cursor = value;
	}

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	/// <summary>
	/// Resumes only when the pending data holds at least one whole sample, which happens when an
	/// earlier call stopped because the output was full.
	/// </summary>
	public void TryFlush(object target, int capacity, ref int written)
	{
		if (pendingBuffer != null && pendingBits >= bitsPerSample)
		{
			ProcessBuffer(target, capacity, ref written, pendingBuffer, pendingOffset, pendingLength);
		}
	}

	public void Seek(int column, int row)
	{
		bitPosition = row * rowBits + (long)column * (long)bitsPerSample;
		skipBytes = 0;
	}

	public void SeekRow(int row)
	{
		bitPosition = row * rowBits;
		// Rows at or below the region top leave skipBytes zero or negative, so Write performs no
		// skipping.
		skipBytes = (int)(((long)region.Top() - row) * rowBits / 8);
	}

	public void Write(byte[] data, int count, object target, int capacity, ref int written)
	{
		if (target == null)
		{
			throw new ArgumentNullException(StringTable.Get(2013436286));
		}
		if (capacity - written <= 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(2013436261), StringTable.Get(2013436264));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(2013436196), StringTable.Get(2013436436));
		}
		int consumed = 0;
		// Leading bytes above the region are counted and passed over without being decoded.
		if (skipBytes > 0)
		{
			int skipped = Math.Min(count, skipBytes);
			consumed += skipped;
			bitPosition += skipped * 8;
			skipBytes -= skipped;
		}
		else if (pendingBuffer != null)
		{
			if (pendingBits < bitsPerSample)
			{
				// Takes just enough new bytes to complete one sample; for 12-bit samples with 4
				// pending bits, needed is (12 - 4 + 7) / 8 = 1 byte.
				long needed = (bitsPerSample - pendingBits + 7) / 8;
				long taken = Math.Min((long)count - consumed, needed);
				long total = pendingLength + taken;
				byte[] merged = new byte[total];
				int index;
				for (index = 0; index < pendingLength; index++)
				{
					merged[index] = pendingBuffer[index];
				}
				for (; index < total; index++)
				{
					merged[index] = data[consumed++];
					pendingLength++;
				}
				pendingBuffer = merged;
				pendingBits += taken * 8L;
				// If the chunk was too short to complete the sample, the merged bytes stay pending
				// for the next Write.
				if (taken == needed)
				{
					int row = (int)(bitPosition / rowBits);
					int column = (int)(bitPosition % rowBits / bitsPerSample);
					int pixels = (int)(pendingBits / bitsPerSample);
					pixels = (region.IsFullWidth ? Math.Min(width - column, pixels) : Math.Min(region.Right() - column, pixels));
					if (column == 0)
					{
						BeginRun();
					}
					if (column < region.Left())
					{
						int leading = Math.Min(region.Left() - column, pixels);
						WriteBytes(merged, pendingOffset, pendingBitOffset, leading);
						bitPosition += (long)leading * (long)bitsPerSample;
					}
					else
					{
						pixels = Math.Min(pixels, capacity - written);
						WriteRow(target, ref written, merged, pendingOffset, pendingBitOffset, pixels);
						column += pixels;
						if (column == width)
						{
							row++;
							bitPosition = row * rowBits;
						}
						else
						{
							bitPosition += (long)pixels * (long)bitsPerSample;
						}
					}
					// When the sample ended mid-byte, that last byte also holds bits of the next
					// sample, so it is handed back to ProcessBuffer below.
					if (bitPosition % 8 > 0)
					{
						consumed--;
					}
					pendingBuffer = null;
					pendingOffset = 0;
					pendingLength = 0;
					pendingBitOffset = 0;
					pendingBits = 0L;
				}
			}
			else
			{
				// Pending data that already holds a full sample must be drained with TryFlush
				// before more data is written.
				throw new CodecException2(StringTable.Get(2013436661));
			}
		}
		if (consumed < count)
		{
			ProcessBuffer(target, capacity, ref written, data, consumed, count);
		}
		// Counts every byte received, including skipped and pending ones.
		bytesProcessed += count;
	}

	protected virtual void BeginRun()
	{
	}

	protected virtual void WriteBytes(byte[] data, int offset, int bitOffset, int count)
	{
	}

	protected abstract void WriteRow(object target, ref int written, byte[] data, int offset, int bitOffset, int count);

	private void ProcessBuffer(object target, int capacity, ref int written, byte[] data, int offset, int end)
	{
		int column;
		int pixels;
		int bitOffset = 0;
		int sampleBits = BitsPerSample();
		long availableBits;
		int row = (int)(bitPosition / rowBits);
		column = (int)(bitPosition % rowBits / sampleBits);
		// Positions beyond the last row or column mean the image is complete, so the data is
		// ignored.
		if (row >= height || column >= width)
		{
			return;
		}
		// offset must point at the byte that contains bitPosition; bitOffset is the bit index of
		// the sample within that byte.
		bitOffset = (int)(bitPosition % 8);
		availableBits = ((long)end - (long)offset) * 8 - bitOffset;
		// Stops when less than one sample remains, the output capacity is reached, or the last row
		// is done.
		while (availableBits >= sampleBits && written < capacity && row < height)
		{
			pixels = 0;
			if (region.IsFullWidth)
			{
				pixels = Math.Min(width - column, (int)(availableBits / sampleBits));
			}
			else
			{
				// Outside the region this advances toward the next in-region position, and pixels
				// are counted only once that stop position is reached.
				SkipOutsideRegion(data, ref offset, availableBits, ref column, ref row);
				if (bitPosition == stopPosition)
				{
					bitOffset = (int)(bitPosition % 8);
					pixels = CountPixels(offset, end, bitOffset, column);
				}
			}
			pixels = Math.Min(pixels, capacity - written);
			if (pixels > 0)
			{
				if (column == 0)
				{
					BeginRun();
				}
				WriteRow(target, ref written, data, offset, bitOffset, pixels);
				// Only whole bytes are consumed, so a byte shared with the next sample stays at
				// offset.
				int usedBytes = (int)(((long)pixels * (long)sampleBits + bitOffset) / 8);
				offset += usedBytes;
				column += pixels;
				bitPosition += (long)pixels * (long)sampleBits;
				if (column == width)
				{
					column = 0;
					row++;
					// Moves past the row's padding bits; for 5 samples of 3 bits, offset advances
					// 2 bytes in total and bitPosition reaches 16.
					if (padBits > 0)
					{
						offset++;
						bitPosition += padBits;
					}
				}
			}
			bitOffset = (int)(bitPosition % 8);
			availableBits = ((long)end - (long)offset) * 8 - bitOffset;
		}
		if (row < height)
		{
			SavePending(data, offset, end, bitOffset, availableBits, column, row);
		}
		else
		{
			this.pendingBuffer = null;
		}
	}

	/// <summary>
	/// Advances bitPosition, offset, column and row toward the next position inside the region
	/// without decoding, stopping either there or where the data runs out. stopPosition is
	/// recomputed only after the previous target is reached: the region's top-left corner, the left
	/// edge on the current or next region row, or the image end once no region rows remain.
	/// </summary>
	private void SkipOutsideRegion(byte[] data, ref int offset, long availableBits, ref int column, ref int row)
	{
		if (region.Contains(column, row))
		{
			stopPosition = bitPosition;
			return;
		}
		if (bitPosition >= stopPosition)
		{
			if (row < region.Top())
			{
				stopPosition = region.Top() * rowBits + region.Left() * bitsPerSample;
			}
			else if (row >= region.Bottom())
			{
				stopPosition = (long)height * rowBits;
			}
			else if (column < region.Left())
			{
				stopPosition = row * rowBits + region.Left() * bitsPerSample;
			}
			else if (row + 1 == region.Bottom())
			{
				stopPosition = (long)height * rowBits;
			}
			else
			{
				stopPosition = (row + 1) * rowBits + region.Left() * bitsPerSample;
			}
		}
		// Jumps over whole rows first, then to the end of the current row, then over whole
		// samples, each move capped at stopPosition.
		long position = Math.Min(bitPosition + availableBits / rowBits * rowBits, stopPosition);
		availableBits -= position - bitPosition;
		if (position % rowBits + availableBits >= rowBits)
		{
			long toRowEnd = rowBits - position % rowBits;
			long rowEnd = Math.Min(position + toRowEnd, stopPosition);
			availableBits -= rowEnd - position;
			position = rowEnd;
		}
		position = Math.Min(position + availableBits / bitsPerSample * bitsPerSample, stopPosition);
		int newRow = (int)(position / rowBits);
		int newColumn = (int)(position % rowBits / bitsPerSample);
		int skippedBytes = (int)(position / 8 - bitPosition / 8);
		offset += skippedBytes;
		// Landing partway into a region row reports the skipped left-margin pixels to WriteBytes,
		// starting a run when a new row begins.
		if (newRow >= region.Top() && newRow < region.Bottom() && newColumn < region.Right() && newColumn > 0)
		{
			if (row < newRow)
			{
				int rowBytes = (int)((position - newRow * rowBits) / 8);
				BeginRun();
				WriteBytes(data, offset - rowBytes, 0, newColumn);
			}
			else
			{
				if (column == 0)
				{
					BeginRun();
				}
				WriteBytes(data, offset - skippedBytes, (int)(bitPosition % 8), newColumn - column);
			}
		}
		column = newColumn;
		row = newRow;
		bitPosition = position;
	}

	/// <summary>
	/// Whole samples left in the chunk, limited to the columns remaining before the region's right
	/// edge.
	/// </summary>
	private int CountPixels(long offset, long end, long bitOffset, int column)
	{
		int available = (int)(((end - offset) * 8 - bitOffset) / bitsPerSample);
		int remaining = region.Right() - column;
		return Math.Min(available, remaining);
	}

	private void SavePending(byte[] data, int offset, int end, int bitOffset, long availableBits, int column, int row)
	{
		// Every byte was used, so nothing stays pending.
		if (end == offset)
		{
			this.pendingBuffer = null;
			this.pendingLength = 0;
			pendingOffset = 0;
			pendingBitOffset = 0;
			pendingBits = 0L;
		}
		else if (availableBits < bitsPerSample)
		{
			// Leftover bits shorter than a sample are copied into a new array, since the next
			// Write completes the sample by merging them with its data.
			if (region.IsFullWidth || region.Contains(column, row) || (row >= region.Top() && row < region.Bottom() && column < region.Right()))
			{
				this.pendingLength = (int)((long)end - (long)offset);
				this.pendingBuffer = new byte[this.pendingLength];
				for (int i = 0; i < this.pendingLength; i++)
				{
					this.pendingBuffer[i] = data[offset++];
				}
				pendingOffset = 0;
				pendingBitOffset = bitOffset;
				pendingBits = availableBits;
			}
			else
			{
				// The partial sample lies outside the region, so it is dropped and the rest of the
				// row is skipped as whole bytes.
				bitPosition += availableBits;
				skipBytes = (int)((long)(this.rowBits - bitPosition % this.rowBits) / 8);
				this.pendingBuffer = null;
				this.pendingLength = 0;
				pendingOffset = 0;
				pendingBitOffset = 0;
				pendingBits = 0L;
			}
		}
		else if (availableBits >= bitsPerSample)
		{
			// The loop stopped with at least one sample left, which means output capacity was
			// reached; the caller's array is kept by reference with an absolute end, and TryFlush
			// later resumes from pendingOffset.
			this.pendingLength = end;
			this.pendingBuffer = data;
			pendingOffset = offset;
			pendingBitOffset = bitOffset;
			pendingBits = availableBits;
		}
	}
}
