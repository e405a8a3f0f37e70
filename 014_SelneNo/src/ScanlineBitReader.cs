/*
 * Decodes bit-packed pixel rows that arrive as byte chunks and clips them to a bounds rectangle.
 * Visible runs go out through WriteSegment, and the OnRowStart and OnRowSegment hooks report row
 * starts and hidden runs. A bit cursor over byte-padded rows tracks where each byte falls:
 * SetStart or SetRange place it, ReadGlyphs feeds bytes, and GetGlyph drains pixels left over when
 * the output range fills up. Pixels split across chunks wait in the pending fields until the next
 * ReadGlyphs. Every call is repeated on a chained reader appended through CopyFrom.
 */
using System;

internal abstract class ScanlineBitReader : IGlyphRun
{
	private readonly int m_width;

	private readonly int m_height;

	/// <summary>
	/// Bits per stored row rounded up to a whole byte, so every row starts byte-aligned.
	/// </summary>
	private readonly long m_rowBitLength;

	private readonly long m_rowPadding;

	/// <summary>
	/// The pending fields hold one of two things: a copied tail shorter than one pixel that is
	/// waiting for more bytes, or a reference to the caller's array that still has whole pixels
	/// when output ran out.
	/// </summary>
	private byte[] m_pendingData;

	private int m_pendingEnd;

	private int m_pendingOffset;

	private int m_pendingBitOffset;

	private long m_pendingBitCount;

	/// <summary>
	/// Bytes still to drop before decoding, such as the rows above the bounds or the rest of a
	/// hidden row.
	/// </summary>
	private int m_bytesToSkip;

	/// <summary>
	/// Bit position of the next visible pixel as worked out by SkipToVisible; it equals
	/// m_bitPosition while the cursor is inside the bounds.
	/// </summary>
	private long m_visibleBitPosition;

	private SelneNo.Rectangle m_bounds;

	private long m_bitPosition;

	/// <summary>
	/// Next reader in the chain; positioning, length and read calls are repeated on it.
	/// </summary>
	private IGlyphRun m_next;

	private int m_length;

	/// <summary>
	/// Running total of the byte counts passed to ReadGlyphs.
	/// </summary>
	private int m_bytesRead;

	private readonly int m_bitsPerPixel;

	protected abstract void WriteSegment(ref int index, byte[] data, int offset, int bitOffset, int count);

	protected ScanlineBitReader(int bitsPerPixel, int width, int height, SelneNo.Rectangle bounds)
	{
		m_width = width;
		m_height = height;
		// Width 5 at 3 bits per pixel gives 15 bits, so the padding is 1 and a stored row is 16
		// bits; with bounds.Top 2 the reader first skips 2*16/8 = 4 bytes.
		long rowBits = (long)m_width * (long)bitsPerPixel;
		m_rowPadding = (8L - rowBits % 8L) % 8L;
		m_rowBitLength = (rowBits + 7L) / 8L * 8L;
		m_bitsPerPixel = bitsPerPixel;
		m_bounds = bounds;
		m_bytesToSkip = (int)(m_bounds.Top * m_rowBitLength / 8L);
	}

	public SelneNo.Point GetOrigin()
	{
		// With 16-bit rows and 3 bits per pixel, bit position 37 is row 2 and column (37 % 16) / 3
		// = 1.
		int y = (int)(m_bitPosition / m_rowBitLength);
		return new SelneNo.Point((int)(m_bitPosition % m_rowBitLength / GetBitsPerPixel()), y);
	}

	public int GetGlyphCount()
	{
		return m_bytesRead;
	}

	private void SetReadBytesCount(int count)
	{
		m_bytesRead = count;
	}

	public bool GetIsRtl()
	{
		return m_pendingData != null;
	}

	public int GetLength()
	{
		return m_length;
	}

	public void SetLength(int value)
	{
		// Negative values throw, and zero is raised to 1 before it is stored and passed down the
		// chain.
		if (value >= 0)
		{
			value = Math.Max(1, value);
			m_length = value;
			if (m_next != null)
			{
				m_next.SetLength(value);
			}
			return;
		}
		throw new ArgumentOutOfRangeException("value");
	}

	protected int GetBitsPerPixel()
	{
		return m_bitsPerPixel;
	}

	public void GetGlyph(int count, ref int index)
	{
		// Drains pending whole pixels into the output, using count as the end index. The chained
		// reader starts from the index as it was on entry, not as advanced here.
		int nextIndex = index;
		if (m_pendingData != null && m_pendingBitCount >= GetBitsPerPixel())
		{
			TransformData(count, ref index, m_pendingData, m_pendingOffset, m_pendingEnd);
		}
		if (m_next != null)
		{
			m_next.GetGlyph(count, ref nextIndex);
		}
	}

	public void SetRange(int column, int row)
	{
		// Puts the cursor on the given pixel and cancels any pending byte skip, so the next data
		// is taken as starting there.
		m_bitPosition = row * m_rowBitLength + (long)column * (long)GetBitsPerPixel();
		m_bytesToSkip = 0;
		if (m_next != null)
		{
			m_next.SetRange(column, row);
		}
	}

	public void CopyFrom(IGlyphRun next)
	{
		// Appends next at the tail of the chain and ignores null. The tail passes its current
		// length to the newly linked reader.
		if (next == null)
		{
			return;
		}
		if (m_next == null)
		{
			m_next = next;
			next.SetLength(GetLength());
			return;
		}
		m_next.CopyFrom(next);
	}

	public void SetStart(int row)
	{
		m_bitPosition = row * m_rowBitLength;
		m_visibleBitPosition = m_bitPosition;
		// Skips the bytes of rows above bounds.Top: Top 5, start row 2 and 16-bit rows give 3*16/8
		// = 6 bytes. At or below Top the value is zero or negative, and no skip happens.
		m_bytesToSkip = (int)(((long)m_bounds.Top - (long)row) * m_rowBitLength / 8L);
		if (m_next != null)
		{
			m_next.SetStart(row);
		}
	}

	public void ReadGlyphs(byte[] data, int count, int end, ref int index)
	{
		int nextIndex = index;
		// Requires a non-empty output range and a non-negative count, which is both the byte count
		// and the exclusive end within data.
		if (end - index <= 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522757134), "end <= beg");
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException("skip < 0", StringTable.GetString(1522757311));
		}
		int consumed = 0;
		// First phase: drop any bytes owed to m_bytesToSkip, each moving the cursor 8 bits.
		if (m_bytesToSkip > 0)
		{
			int skipped = Math.Min(count, m_bytesToSkip);
			consumed += skipped;
			m_bitPosition += skipped * 8;
			m_bytesToSkip -= skipped;
		}
		else if (m_pendingData != null)
		{
			// Tops up a copied tail shorter than one pixel. At 24 bits per pixel, 10 pending bits
			// need (14 + 7) / 8 = 2 more bytes; if the chunk has fewer, they are all appended and
			// the pixel waits for the next call.
			if (m_pendingBitCount < GetBitsPerPixel())
			{
				long needed = (GetBitsPerPixel() - m_pendingBitCount + 7L) / 8L;
				long taken = Math.Min((long)count - (long)consumed, needed);
				long newLength = m_pendingEnd + taken;
				byte[] buffer = new byte[newLength];
				int i = 0;
				for (; i < m_pendingEnd; i++)
				{
					buffer[i] = m_pendingData[i];
				}
				for (; i < newLength; i++)
				{
					buffer[i] = data[consumed++];
					m_pendingEnd++;
				}
				m_pendingData = buffer;
				m_pendingBitCount += taken * 8L;
				// A completed pixel run is clipped to the width or to bounds.Right. Pixels left of
				// bounds.Left go to OnRowSegment, and the rest are written within the output room
				// left.
				if (taken == needed)
				{
					int row = (int)(m_bitPosition / m_rowBitLength);
					int column = (int)(m_bitPosition % m_rowBitLength / GetBitsPerPixel());
					int pixels = (int)(m_pendingBitCount / GetBitsPerPixel());
					if (m_bounds.IsEmpty)
					{
						pixels = Math.Min(m_width - column, pixels);
					}
					else
					{
						pixels = Math.Min(m_bounds.Right - column, pixels);
					}
					if (column == 0)
					{
						OnRowStart();
					}
					if (column < m_bounds.Left)
					{
						int hidden = Math.Min(m_bounds.Left - column, pixels);
						OnRowSegment(buffer, m_pendingOffset, m_pendingBitOffset, hidden);
						m_bitPosition += (long)hidden * (long)GetBitsPerPixel();
					}
					else
					{
						pixels = Math.Min(pixels, end - index);
						WriteSegment(ref index, buffer, m_pendingOffset, m_pendingBitOffset, pixels);
						column += pixels;
						// Finishing a row moves the cursor to the next row start, which skips the
						// padding bits.
						if (column == m_width)
						{
							row++;
							m_bitPosition = row * m_rowBitLength;
						}
						else
						{
							m_bitPosition += (long)pixels * (long)GetBitsPerPixel();
						}
					}
					// When the cursor is not byte-aligned, the last byte taken still holds bits of
					// the next pixel, so it is handed back to be decoded again from data.
					if (m_bitPosition % 8L > 0L)
					{
						consumed--;
					}
					m_pendingData = null;
					m_pendingOffset = 0;
					m_pendingEnd = 0;
					m_pendingBitOffset = 0;
					m_pendingBitCount = 0L;
				}
			}
			else
			{
				// A pending buffer that already holds a whole pixel must be drained by GetGlyph
				// before more data arrives; otherwise this throws.
				throw new SelneNo.CoreExceptions.FrameworkException("Invalid state");
			}
		}
		// Second phase: decode what remains from consumed up to count. The chained reader then
		// gets the whole chunk from the original index.
		if (consumed < count)
		{
			TransformData(end, ref index, data, consumed, count);
		}
		SetReadBytesCount(GetGlyphCount() + count);
		if (m_next != null)
		{
			m_next.ReadGlyphs(data, count, end, ref nextIndex);
		}
	}

	protected virtual void OnRowStart()
	{
	}

	protected virtual void OnRowSegment(byte[] data, int offset, int bitOffset, int count)
	{
	}

	private void TransformData(int end, ref int index, byte[] data, int offset, int count)
	{
		// Decodes pixels from offset up to the exclusive end count. It stops when too few bits
		// remain, when the output index reaches end, or when the last row is passed, and it does
		// nothing if the cursor is already outside the image.
		int row = (int)(m_bitPosition / m_rowBitLength);
		int column = (int)(m_bitPosition % m_rowBitLength / GetBitsPerPixel());
		if (row < m_height && column < m_width)
		{
			int bitOffset = (int)(m_bitPosition % 8L);
			long bitsLeft = ((long)count - (long)offset) * 8L - bitOffset;
			while (bitsLeft >= GetBitsPerPixel() && index < end && row < m_height)
			{
				int pixels = 0;
				// Without bounds, a run goes to the row end. With bounds, SkipToVisible first
				// moves over hidden pixels, and a run is taken only when the cursor sits on the
				// visible position; that run ends at bounds.Right.
				if (m_bounds.IsEmpty)
				{
					pixels = Math.Min(m_width - column, (int)(bitsLeft / GetBitsPerPixel()));
				}
				else
				{
					SkipToVisible(data, ref offset, bitsLeft, ref column, ref row);
					if (m_bitPosition == m_visibleBitPosition)
					{
						bitOffset = (int)(m_bitPosition % 8L);
						pixels = ComputeSkipLength(offset, count, bitOffset, column);
					}
				}
				pixels = Math.Min(pixels, end - index);
				if (pixels > 0)
				{
					if (column == 0)
					{
						OnRowStart();
					}
					WriteSegment(ref index, data, offset, bitOffset, pixels);
					// Only whole bytes crossed are counted. For example, 5 pixels of 3 bits from
					// bit offset 2 span 17 bits, which is 2 bytes, and the 1 leftover bit becomes
					// the new bit offset.
					int bytes = (int)(((long)pixels * (long)GetBitsPerPixel() + bitOffset) / 8L);
					offset += bytes;
					column += pixels;
					m_bitPosition += (long)pixels * (long)GetBitsPerPixel();
					if (column == m_width)
					{
						column = 0;
						row++;
						// At a padded row end the partial last byte is skipped. With width 5 at 3
						// bits the cursor is at bit 15 and one byte was counted, so offset++ moves
						// on and the cursor advances to 16.
						if (m_rowPadding > 0L)
						{
							offset++;
							m_bitPosition += m_rowPadding;
						}
					}
				}
				// Recomputed on every pass so that the loop test and EvaluateOverallExtent see the
				// current remainder.
				bitOffset = (int)(m_bitPosition % 8L);
				bitsLeft = ((long)count - (long)offset) * 8L - bitOffset;
			}
			// Leftover bits are kept only while rows remain; past the last row the pending data is
			// dropped.
			if (row < m_height)
			{
				EvaluateOverallExtent(data, offset, count, bitOffset, bitsLeft, column, row);
			}
			else
			{
				m_pendingData = null;
			}
		}
	}

	private void SkipToVisible(byte[] data, ref int offset, long bitsLeft, ref int column, ref int row)
	{
		// Inside the bounds the cursor is already visible and stays where it is.
		if (m_bounds.Contains(column, row))
		{
			m_visibleBitPosition = m_bitPosition;
			return;
		}
		// A new target is chosen only once the last one is reached. Above the bounds the target is
		// (Top, Left); below them, or right of the last bounded row, it is the image end. Left of
		// Left it is Left in this row, and otherwise Left in the next row. For example, Top 1,
		// Left 2, 16-bit rows and 3 bits give 16 + 6 = 22.
		if (m_bitPosition >= m_visibleBitPosition)
		{
			if (row < m_bounds.Top)
			{
				m_visibleBitPosition = m_bounds.Top * m_rowBitLength + m_bounds.Left * GetBitsPerPixel();
			}
			else if (row >= m_bounds.Bottom)
			{
				m_visibleBitPosition = m_height * m_rowBitLength;
			}
			else if (column < m_bounds.Left)
			{
				m_visibleBitPosition = row * m_rowBitLength + m_bounds.Left * GetBitsPerPixel();
			}
			else if (row + 1 == m_bounds.Bottom)
			{
				m_visibleBitPosition = m_height * m_rowBitLength;
			}
			else
			{
				m_visibleBitPosition = (row + 1) * m_rowBitLength + m_bounds.Left * GetBitsPerPixel();
			}
		}
		// The cursor moves by whole rows, then to the row end, then by whole pixels, each step
		// capped at the target so it never passes the target or the bits available.
		long position = Math.Min(m_bitPosition + bitsLeft / m_rowBitLength * m_rowBitLength, m_visibleBitPosition);
		bitsLeft -= position - m_bitPosition;
		if (position % m_rowBitLength + bitsLeft >= m_rowBitLength)
		{
			long toRowEnd = m_rowBitLength - position % m_rowBitLength;
			long rowEnd = Math.Min(position + toRowEnd, m_visibleBitPosition);
			bitsLeft -= rowEnd - position;
			position = rowEnd;
		}
		position = Math.Min(position + bitsLeft / GetBitsPerPixel() * GetBitsPerPixel(), m_visibleBitPosition);
		int newRow = (int)(position / m_rowBitLength);
		int newColumn = (int)(position % m_rowBitLength / GetBitsPerPixel());
		int bytes = (int)(position / 8L - m_bitPosition / 8L);
		offset = offset + bytes;
		// When the cursor stops mid-row inside the bounded rows, the hidden pixels before it are
		// reported to OnRowSegment. If the row changed they are taken from the row start at bit
		// offset 0, since rows are byte-aligned; otherwise they run from the old position.
		if (newRow >= m_bounds.Top && newRow < m_bounds.Bottom && newColumn < m_bounds.Right && newColumn > 0)
		{
			if (row < newRow)
			{
				int rowBytes = (int)((position - newRow * m_rowBitLength) / 8L);
				OnRowStart();
				OnRowSegment(data, offset - rowBytes, 0, newColumn);
			}
			else
			{
				if (column == 0)
				{
					OnRowStart();
				}
				OnRowSegment(data, offset - bytes, (int)(m_bitPosition % 8L), newColumn - column);
			}
		}
		column = newColumn;
		row = newRow;
		m_bitPosition = position;
	}

	private int ComputeSkipLength(long offset, long count, long bitOffset, int column)
	{
		// Whole pixels available, capped at bounds.Right. For example, 4 bytes from bit offset 2
		// at 3 bits give 30 / 3 = 10 pixels, and column 3 with Right 8 caps this at 5.
		int available = (int)(((count - offset) * 8L - bitOffset) / GetBitsPerPixel());
		int remaining = m_bounds.Right - column;
		return Math.Min(available, remaining);
	}

	private void EvaluateOverallExtent(byte[] data, int offset, int count, int bitOffset, long bitsLeft, int column, int row)
	{
		// When every byte is used, nothing is pending.
		if (count == offset)
		{
			m_pendingData = null;
			m_pendingEnd = 0;
			m_pendingOffset = 0;
			m_pendingBitOffset = 0;
			m_pendingBitCount = 0L;
			return;
		}
		if (bitsLeft < GetBitsPerPixel())
		{
			// A partial pixel that may still be visible is copied into a new buffer, and
			// ReadGlyphs completes it from the next chunk.
			if (m_bounds.IsEmpty || m_bounds.Contains(column, row) || (row >= m_bounds.Top && row < m_bounds.Bottom && column < m_bounds.Right))
			{
				m_pendingEnd = (int)((long)count - (long)offset);
				m_pendingData = new byte[m_pendingEnd];
				for (int i = 0; i < m_pendingEnd; i++)
				{
					m_pendingData[i] = data[offset++];
				}
				m_pendingOffset = 0;
				m_pendingBitOffset = bitOffset;
				m_pendingBitCount = bitsLeft;
				return;
			}
			// A hidden partial pixel is skipped: the cursor moves past its bits, and the bytes up
			// to the row end are marked to be skipped.
			m_bitPosition += bitsLeft;
			m_bytesToSkip = (int)((m_rowBitLength - m_bitPosition % m_rowBitLength) / 8L);
			m_pendingData = null;
			m_pendingEnd = 0;
			m_pendingOffset = 0;
			m_pendingBitOffset = 0;
			m_pendingBitCount = 0L;
			return;
		}
		// Whole pixels remain because the output filled up. The caller's array is kept by
		// reference, not copied, for GetGlyph to drain later.
		if (bitsLeft >= GetBitsPerPixel())
		{
			m_pendingEnd = count;
			m_pendingData = data;
			m_pendingOffset = offset;
			m_pendingBitOffset = bitOffset;
			m_pendingBitCount = bitsLeft;
		}
	}
}
