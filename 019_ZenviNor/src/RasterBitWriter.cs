/*
 * Walks a packed raster that arrives in byte chunks of any size, tracking a bit position over
 * height rows padded to whole bytes, and hands runs of pixels to the subclass through WritePixels.
 * When bounds is non-empty, only pixels inside it reach WritePixels, pixels passed over on bounds
 * rows go to OnSegmentWrite, and rows above Top are skipped as whole bytes. Bits left at a chunk's
 * end stay pending: a partial pixel is joined with the next chunk in ReadInto, while whole pixels
 * stopped by the nBitsToRead limit must be drained by WriteFrom before the next ReadInto.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions;

internal abstract class RasterBitWriter : IBinaryEntry {
	private readonly int bitsPerPixel;

	private readonly int width;

	private readonly int height;

	/// <summary>
	/// Row length in bits rounded up to whole bytes; dividing position by it gives the row.
	/// </summary>
	private readonly long rowStrideBits;

	private readonly long rowPaddingBits;

	/// <summary>
	/// Either a private copy holding less than one pixel, or the caller's own buffer holding whole
	/// pixels awaiting WriteFrom; null when nothing is pending.
	/// </summary>
	private IList<byte> pendingBuffer;

	private int pendingEnd;

	private int pendingStart;

	private int pendingBitOffset;

	private long pendingBits;

	/// <summary>
	/// Whole bytes that ReadInto consumes without decoding before it handles any pixels.
	/// </summary>
	private int bytesToSkip;

	/// <summary>
	/// Bit position of the next pixel inside bounds, or the raster's end once no visible row
	/// remains.
	/// </summary>
	private long nextVisiblePosition;

	private ZenviNor.Rectangle bounds;

	private int totalBytes;

	/// <summary>
	/// Bit offset in the whole raster, padding included.
	/// </summary>
	private long position;

	private int index;

	private uint flags;

	protected abstract void WritePixels(object ctx, ref int numBitsRead, IList<byte> buf, int bufIndex, int bitOffset, int count);

	public Point GetOrigin() {
		int num = (int)(position / rowStrideBits);
		return new Point((int)(position % rowStrideBits / bitsPerPixel), num);
	}

	public int GetLength() {
		return totalBytes;
	}

	protected int BitsPerPixel() {
		return bitsPerPixel;
	}

	public bool HasPendingData() {
		return pendingBuffer != null;
	}

	public int GetIndex() {
		return index;
	}

	public void SetIndex(int value) {
		index = value;
	}

	public uint GetFlags() {
		return flags;
	}

	public void SetFlags(uint value) {
		flags = value;
	}

	protected RasterBitWriter(int bitsPerPixel, int width, int height, ZenviNor.Rectangle bounds) {
		this.width = width;
		this.height = height;
		// E.g. width 10 at 1 bit per pixel gives 10 bits per row, 6 padding bits and a 16-bit
		// stride, so a bounds.Top of 3 skips 6 bytes.
		long num = (long)this.width * (long)bitsPerPixel;
		rowPaddingBits = (8 - num % 8) % 8;
		rowStrideBits = (num + 7) / 8 * 8;
		this.bitsPerPixel = bitsPerPixel;
		this.bounds = bounds;
		bytesToSkip = (int)(this.bounds.Top * rowStrideBits / 8);
	}

	/// <summary>
	/// Drains only a pending run that holds at least one whole pixel; a partial pixel waits for the
	/// next chunk.
	/// </summary>
	public void WriteFrom(object ctx, int nBitsToRead, ref int numBitsRead) {
		if (pendingBuffer != null && pendingBits >= bitsPerPixel) {
			ProcessBuffer(ctx, nBitsToRead, ref numBitsRead, pendingBuffer, pendingStart, pendingEnd);
		}
	}

	public void SetSize(int col, int row) {
		// Jumps straight to pixel (col, row) and cancels any pending skip.
		position = (long)row * rowStrideBits + (long)col * (long)bitsPerPixel;
		bytesToSkip = 0;
	}

	public void SetDepth(int row) {
		position = (long)row * rowStrideBits;
		nextVisiblePosition = position;
		// Skips the rows between row and bounds.Top; with row at or below Top the count is zero or
		// negative, so nothing is skipped.
		bytesToSkip = (int)(((int)bounds.Top - row) * rowStrideBits / 8);
	}

	public void ReadInto(IList<byte> buf, int bufSize, object ctx, int nBitsToRead, ref int numBitsRead) {
		int num = 0;
		if (ctx == null) {
			throw new ArgumentNullException(ResourceStrings2.GetString(-923763505));
		}
		if (nBitsToRead - numBitsRead <= 0) {
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923763500), ResourceStrings2.GetString(-923763495));
		}
		if (bufSize < 0) {
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923763563), ResourceStrings2.GetString(-923763867));
		}
		// Skipped bytes advance position by 8 bits each, and any bytes left in the chunk go to
		// ProcessBuffer.
		if (bytesToSkip > 0) {
			int num2 = Math.Min(bufSize, bytesToSkip);
			num += num2;
			position += num2 * 8;
			bytesToSkip -= num2;
		} else if (pendingBuffer != null) {
			// A pending run of one or more whole pixels must already have been drained by
			// WriteFrom, or the else branch throws.
			if (pendingBits < bitsPerPixel) {
				// Missing bytes to finish one pixel; e.g. 12 bits per pixel with 4 pending needs 8
				// bits, one byte.
				long num3 = (long)bitsPerPixel - pendingBits;
				long num4 = (num3 + 7) / 8;
				long num5 = Math.Min(bufSize - num, num4);
				long num6 = pendingEnd + num5;
				byte[] array = new byte[num6];
				for (int i = 0; i < pendingEnd; i++) {
					array[i] = pendingBuffer[i];
				}
				for (int j = pendingEnd; j < num6; j++) {
					array[j] = buf[num++];
					pendingEnd++;
				}
				pendingBuffer = array;
				pendingBits += num5 * 8;
				// The joined pixels are handled only once enough bytes have arrived; otherwise the
				// grown copy stays pending.
				if (num5 == num4) {
					int num7 = (int)(position / rowStrideBits);
					int num8 = (int)(position % rowStrideBits / bitsPerPixel);
					int num9 = (int)(pendingBits / bitsPerPixel);
					// The count is capped at the bounds' right edge, or at the row end when bounds
					// is empty.
					num9 = ((!bounds.IsEmpty) ? Math.Min(bounds.Right - num8, num9) : Math.Min(width - num8, num9));
					if (num8 == 0) {
						OnRowStart();
					}
					// Pixels left of bounds.Left go to OnSegmentWrite instead of WritePixels.
					if (num8 < bounds.Left) {
						int num10 = Math.Min(bounds.Left - num8, num9);
						OnSegmentWrite(array, pendingStart, pendingBitOffset, num10);
						position += num10 * bitsPerPixel;
					} else {
						num9 = Math.Min(num9, nBitsToRead - numBitsRead);
						WritePixels(ctx, ref numBitsRead, array, pendingStart, pendingBitOffset, num9);
						num8 += num9;
						// Finishing a row jumps position to the next row's start, past the padding
						// bits.
						if (num8 == width) {
							num7++;
							position = num7 * rowStrideBits;
						} else {
							position += num9 * bitsPerPixel;
						}
					}
					// If the last borrowed byte still has unused bits, step back so ProcessBuffer
					// reads it again at the right bit offset.
					if (position % 8 > 0) {
						num--;
					}
					pendingBuffer = null;
					pendingStart = 0;
					pendingEnd = 0;
					pendingBitOffset = 0;
					pendingBits = 0L;
				}
			} else {
				throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923763900));
			}
		}
		if (num < bufSize) {
			ProcessBuffer(ctx, nBitsToRead, ref numBitsRead, buf, num, bufSize);
		}
		// Counts every byte offered, whether it was skipped, borrowed or decoded.
		totalBytes += bufSize;
	}

	protected virtual void OnRowStart() {
	}

	protected virtual void OnSegmentWrite(IList<byte> buf, int bufIndex, int bitOffset, int count) {
	}

	/// <summary>
	/// Repeatedly fits whole pixels from bufIndex, hands them to WritePixels and advances bufIndex,
	/// col, row and position together; whatever is left goes to SavePending while rows remain.
	/// </summary>
	private void ProcessBuffer(object ctx, int nBitsToRead, ref int numBitsRead, IList<byte> buf, int bufIndex, int bufEnd) {
		int num = (int)(position / rowStrideBits);
		int num2 = (int)(position % rowStrideBits / bitsPerPixel);
		if (num >= height || num2 >= width) {
			return;
		}
		int num3 = (int)(position % 8);
		long num4 = (long)(bufEnd - bufIndex) * 8L - num3;
		while (num4 >= bitsPerPixel && numBitsRead < nBitsToRead && num < height) {
			int num5 = 0;
			if (!bounds.IsEmpty) {
				SkipToVisible(buf, ref bufIndex, num4, ref num2, ref num);
				if (position == nextVisiblePosition) {
					num3 = (int)(position % 8);
					num5 = GetVisibleCount(bufIndex, bufEnd, num3, num2);
				}
			} else {
				num5 = Math.Min(width - num2, (int)(num4 / bitsPerPixel));
			}
			num5 = Math.Min(num5, nBitsToRead - numBitsRead);
			if (num5 > 0) {
				if (num2 == 0) {
					OnRowStart();
				}
				WritePixels(ctx, ref numBitsRead, buf, bufIndex, num3, num5);
				// Whole bytes consumed, counting the starting bit offset; e.g. 4 bits per pixel at
				// offset 4 with three pixels gives (12+4)/8 = 2.
				int num6 = (int)(((long)num5 * (long)bitsPerPixel + num3) / 8);
				bufIndex += num6;
				num2 += num5;
				position += (long)num5 * (long)bitsPerPixel;
				if (num2 == width) {
					num2 = 0;
					num++;
					// The byte holding the padding bits is stepped over, so the next row starts on
					// a byte boundary.
					if (rowPaddingBits > 0) {
						bufIndex++;
						position += rowPaddingBits;
					}
				}
			}
			num3 = (int)(position % 8);
			num4 = (long)(bufEnd - bufIndex) * 8L - num3;
		}
		if (num < height) {
			SavePending(buf, bufIndex, bufEnd, num3, num4, num2, num);
		} else {
			pendingBuffer = null;
		}
	}

	/// <summary>
	/// Advances toward nextVisiblePosition as far as buf allows, first by whole rows, then to the
	/// end of the current row, then by whole pixels, never passing the target. The target is
	/// recomputed only once it has been reached: the bounds' top-left from above, this row's or the
	/// next row's Left edge otherwise, or the raster's end after the last visible row.
	/// </summary>
	private void SkipToVisible(IList<byte> buf, ref int bufIndex, long spaceLeft, ref int col, ref int row) {
		if (bounds.Contains(col, row)) {
			nextVisiblePosition = position;
			return;
		} else if (position >= nextVisiblePosition) {
			if (row < bounds.Top) {
				nextVisiblePosition = bounds.Top * rowStrideBits + bounds.Left * bitsPerPixel;
			} else if (row >= bounds.Bottom) {
				nextVisiblePosition = height * rowStrideBits;
			} else if (col < bounds.Left) {
				nextVisiblePosition = row * rowStrideBits + bounds.Left * bitsPerPixel;
			} else if (row + 1 == bounds.Bottom) {
				nextVisiblePosition = height * rowStrideBits;
			} else {
				nextVisiblePosition = (row + 1) * rowStrideBits + bounds.Left * bitsPerPixel;
			}
		}
		long num = Math.Min(position + spaceLeft / rowStrideBits * rowStrideBits, nextVisiblePosition);
		spaceLeft -= num - position;
		if (num % rowStrideBits + spaceLeft >= rowStrideBits) {
			long num2 = rowStrideBits - num % rowStrideBits;
			long num3 = Math.Min(num + num2, nextVisiblePosition);
			spaceLeft -= num3 - num;
			num = num3;
		}
		num = Math.Min(num + spaceLeft / bitsPerPixel * bitsPerPixel, nextVisiblePosition);
		int num4 = (int)(num / rowStrideBits);
		int num5 = (int)(num % rowStrideBits / bitsPerPixel);
		int num6 = (int)(num / 8 - position / 8);
		bufIndex += num6;
		// Pixels passed over on a bounds row go to OnSegmentWrite, counted from the row start if
		// the row changed, or from the old column otherwise.
		if (num4 >= bounds.Top && num4 < bounds.Bottom && num5 < bounds.Right && num5 > 0) {
			if (row < num4) {
				int num7 = (int)((num - num4 * rowStrideBits) / 8);
				OnRowStart();
				OnSegmentWrite(buf, bufIndex - num7, 0, num5);
			} else {
				if (col == 0) {
					OnRowStart();
				}
				OnSegmentWrite(buf, bufIndex - num6, (int)(position % 8), num5 - col);
			}
		}
		col = num5;
		row = num4;
		position = num;
	}

	/// <summary>
	/// Whole pixels left in the buffer after srcBit, capped at the distance to bounds.Right.
	/// </summary>
	private int GetVisibleCount(long bufIndex, long bufEnd, long srcBit, int col) {
		int num = (int)(((bufEnd - bufIndex) * 8 - srcBit) / bitsPerPixel);
		int val = bounds.Right - col;
		int result = Math.Min(num, val);
		return result;
	}

	private void SavePending(IList<byte> buf, int bufIndex, int bufEnd, int bitOffset, long spaceLeft, int col, int row) {
		if (bufEnd == bufIndex) {
			pendingBuffer = null;
			pendingEnd = 0;
			pendingStart = 0;
			pendingBitOffset = 0;
			pendingBits = 0L;
			return;
		}
		// With less than one pixel left, the tail is copied into a new array only while the
		// position can still reach visible pixels.
		if (spaceLeft < bitsPerPixel) {
			if (bounds.IsEmpty || bounds.Contains(col, row) || (row >= bounds.Top && row < bounds.Bottom && col < bounds.Right)) {
				pendingEnd = (int)((long)bufEnd - (long)bufIndex);
				pendingBuffer = new byte[pendingEnd];
				for (int i = 0; i < pendingEnd; i++) {
					pendingBuffer[i] = buf[bufIndex++];
				}
				pendingStart = 0;
				pendingBitOffset = bitOffset;
				pendingBits = spaceLeft;
				return;
			}
			// Otherwise the partial bits are passed over and the rest of the row becomes bytes to
			// skip.
			position += spaceLeft;
			bytesToSkip = (int)((rowStrideBits - position % rowStrideBits) / 8);
			pendingBuffer = null;
			pendingEnd = 0;
			pendingStart = 0;
			pendingBitOffset = 0;
			pendingBits = 0L;
		} else if (spaceLeft >= bitsPerPixel) {
			pendingEnd = bufEnd;
			pendingBuffer = buf;
			pendingStart = bufIndex;
			pendingBitOffset = bitOffset;
			pendingBits = spaceLeft;
		}
	}
}
