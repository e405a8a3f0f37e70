/*
 * Writes rectangles of pixels into a bitmap stream, including depths below eight bits where
 * several pixels share one byte. A rectangle whose edge falls inside a byte cannot write that byte
 * alone. pendingByte therefore carries the partial byte from one call to the next, and MergeBits
 * ORs each part into it. WritePixels packs int pixels through the subclass's DecodeRows, while
 * WriteRowSegment takes bytes that are already packed. Both end in WriteRows, which positions the
 * stream for each row.
 */
using ZenviNor;

internal abstract class PackedBitmapBase : BitmapDecoderBase
{
	/// <summary>
	/// One mask per pixel slot in a byte, most significant slot first; for 2 bits per pixel there
	/// are four masks: 0xC0, 0x30, 0x0C, 0x03. It is left unset at eight bits or more.
	/// </summary>
	private readonly int[] bitMasks;

	private byte pendingByte;

	private byte[] buffer;

	protected abstract void DecodeRows(byte[] data, int[] pixels, Rectangle rectangle, ScanlineInfo info);

	protected PackedBitmapBase(BmpImageHeader header, StreamContainer stream, IColorPalette palette)
		: base(header, stream, palette)
	{
		ushort bitsPerPixel = header.GetBitsPerPixel();
		if (bitsPerPixel < 8)
		{
			int pixelsPerByte = 8 / bitsPerPixel;
			int mask = (1 << bitsPerPixel) - 1;
			bitMasks = new int[pixelsPerByte];
			for (int i = 0; i < pixelsPerByte; i++)
			{
				int shift = bitsPerPixel * (pixelsPerByte - i - 1);
				bitMasks[i] = mask << shift;
			}
		}
	}

	public byte[] GetBuffer()
	{
		return buffer;
	}

	public void SetBuffer(byte[] value)
	{
		buffer = value;
	}

	public bool HasPixelData()
	{
		return !BitmapCompressionHelper.IsDxt1(GetHeader().GetCompression());
	}

	public void WritePixels(Rectangle rectangle, int[] pixels)
	{
		// Compressed headers skip row packing, and their block data is written in one piece.
		if (GetHeader().IsCompressed())
		{
			WriteCompressed(pixels, rectangle);
			return;
		}
		ScanlineInfo info = GetScanlineInfo(rectangle);
		byte[] data = new byte[info.BytesPerLine * rectangle.Height];
		// A rectangle that starts mid-byte begins with the bits held over from the previous call.
		if (info.BitOffset != 0)
		{
			data[0] = pendingByte;
		}
		DecodeRows(data, pixels, rectangle, info);
		if (GetHeader().IsRunLengthCompressed())
		{
			data = GetBuffer();
		}
		// When a row ends mid-byte, the data's last byte is kept as pendingByte and one byte less
		// per row is written.
		if (!info.IsAligned)
		{
			info.BytesPerLine--;
			pendingByte = data[data.Length - 1];
		}
		if (GetHeader().IsRunLengthCompressed())
		{
			GetStream().Write(data);
		}
		else
		{
			WriteRows(data, info.BytesPerLine, info.ByteCount, info.ByteOffset, info.Step, rectangle.Height);
		}
	}

	public void WriteRowSegment(Rectangle rectangle, byte[] data, int index)
	{
		ScanlineInfo info = GetScanlineInfo(rectangle);
		bool isLastColumn = rectangle.Right == GetHeader().GetWidth();
		bool headMerged = false;
		if (info.BitOffset != 0)
		{
			int bitsPerPixel = GetHeader().GetBitsPerPixel();
			int bitCount = rectangle.Width * bitsPerPixel;
			// Example: 4 bits per pixel and BitOffset 4 give maskIndex 1, so only the low nibble
			// of data[index] joins pendingByte.
			int maskIndex = info.BitOffset / bitsPerPixel;
			MergeBits(bitsPerPixel, maskIndex, bitCount, data, index, isLastColumn);
			headMerged = true;
		}
		if (!info.IsAligned)
		{
			info.BytesPerLine--;
			int bitsPerPixel = GetHeader().GetBitsPerPixel();
			int firstByte = rectangle.Left * bitsPerPixel / 8;
			int endBit = rectangle.Right * bitsPerPixel;
			int lastIndex = (endBit - 1) / 8 - firstByte + index;
			// Skips a second merge when the head merge already used this byte, which happens when
			// the segment lies within one byte.
			if (!headMerged || lastIndex != index)
			{
				int tailBits = endBit % 8;
				// Example: 4 bits per pixel, Left 3, Right 7 give lastIndex index+2, tailBits 4
				// and skippedBits 0, so the high nibble is merged from mask 0.
				int skippedBits = tailBits - rectangle.Width * bitsPerPixel;
				if (skippedBits < 0)
				{
					skippedBits = 0;
				}
				int bitCount = tailBits - skippedBits;
				int maskIndex = skippedBits / bitsPerPixel;
				MergeBits(bitsPerPixel, maskIndex, bitCount, data, lastIndex, isLastColumn);
			}
		}
		WriteRows(data, info.BytesPerLine, info.ByteCount, info.ByteOffset, info.Step, rectangle.Height);
	}

	private void WriteCompressed(int[] pixels, Rectangle rectangle)
	{
		byte[] data = new byte[BitmapCompressionHelper.ComputeBlockBits(rectangle.Width, rectangle.Height)];
		BitmapCompressionHelper.DecodeDxt1(GetHeader().GetCompression(), pixels, data, rectangle);
		GetStream().Write(data);
	}

	private void WriteRows(byte[] data, int bytesPerLine, int byteCount, long offset, long step, int rowCount)
	{
		IToggleable interruption = AmbientContextHolder.GetCurrent();
		int row = 0;
		int rowLength = bytesPerLine;
		// Unless data holds exactly one full line per row, each row is ByteCount bytes long.
		if (data.Length != bytesPerLine * rowCount)
		{
			rowLength = byteCount;
		}
		while (row < rowCount)
		{
			// Checked before every row, so a long write stops between rows.
			if (interruption != null && interruption.IsInterrupted())
			{
				throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
			}
			GetStream().Position = offset;
			GetStream().Write(data, rowLength * row, rowLength);
			offset += step;
			row++;
		}
	}

	private void MergeBits(int bitsPerPixel, int maskIndex, int bitCount, byte[] data, int index, bool flush)
	{
		while (maskIndex < bitMasks.Length && bitCount > 0)
		{
			pendingByte |= (byte)(data[index] & bitMasks[maskIndex]);
			maskIndex++;
			bitCount -= bitsPerPixel;
		}
		// A full byte, or the last column, is written back into data and pendingByte is cleared;
		// otherwise the bits wait for the next call.
		if (maskIndex == bitMasks.Length || flush)
		{
			data[index] = pendingByte;
			pendingByte = 0;
		}
	}
}
