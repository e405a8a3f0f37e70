/*
 * Reads a bitmap's pixel rows from a binary stream, reading an optional header first. The rows are
 * sized by the owning record's height, stride, width and pixel format. Each row keeps only its
 * pixel bytes, and the padding up to the stride is skipped.
 */
using System.IO;

internal sealed class RasterRowReader : RecordParserBase
{
	private readonly BitmapDataRecord record;

	internal RasterRowReader(BitmapDataRecord record)
	{
		this.record = record;
	}

	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		ImageDataBlock block = new ImageDataBlock();
		if (StyleBits.HasFlagBit16(record.GetPixelFormat()))
		{
			block.SetHeader((ItemGroup2)new ObjectDataReader3().ReadPayload(reader));
		}

		long height = record.GetHeight();
		long stride = record.GetStride();
		// Row length in bytes is bits per pixel times width divided by 8, rounded up. For example,
		// 24 bits and width 10 give 30 bytes.
		long rowLength = ((long)StyleBits.GetHighByte(record.GetPixelFormat()) * record.GetWidth() + 7) / 8;
		if (height < 0 || rowLength < 0 || rowLength > stride)
		{
			throw new InvalidDataException();
		}

		Stream baseStream = reader.BaseStream;
		// On seekable streams the size is checked up front, and the last row needs no padding.
		// Example: height 3, stride 32 and row length 30 need 2×32+30 = 94 bytes.
		if (baseStream.CanSeek && height > 0
			&& (height - 1) * stride + rowLength > baseStream.Length - baseStream.Position)
		{
			throw new InvalidDataException();
		}

		int rowSize = (int)rowLength;
		// Padding is the stride minus the row length, for example 32 − 30 = 2. It is seeked over,
		// or read and discarded when the stream cannot seek.
		int padding = (int)(stride - rowLength);
		byte[][] rows = new byte[height][];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = reader.ReadBytes(rowSize);
			if (baseStream.CanSeek)
			{
				baseStream.Seek(padding, SeekOrigin.Current);
			}
			else if (padding > 0)
			{
				reader.ReadBytes(padding);
			}
		}

		block.SetScanlines(rows);
		return block;
	}
}
