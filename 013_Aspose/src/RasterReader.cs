/*
 * Reads bitmap pixel rows, preceded by a palette when the flag bit is set, trimming each stored
 * row of its stride padding.
 */
using System.IO;


internal sealed class RasterReader : RecordReaderBase
{
	private readonly BitmapData2 bitmapData;

	internal RasterReader(BitmapData2 bitmapData)
	{
		this.bitmapData = bitmapData;
	}

	internal override RecordBase ReadImageData(BinaryReader reader)
	{
		int row;
		ImageData imageData = new ImageData();
		if (FlagBits.HasBit16(this.bitmapData.GetFlags()))
		{
			// The palette is read first, so its bytes must come before the pixel rows in the
			// stream.
			imageData.SetPalette((PaletteData)(object)new PaletteReader().ReadImageData(reader));
		}
		byte[][] rows;
		// Row length is bits-per-pixel times width over 8, rounded up; 24 bits at width 10 gives
		// 30 bytes.
		int rowLength = (FlagBits.HighByte(this.bitmapData.GetFlags()) * this.bitmapData.GetWidth() + 7) / 8;
		// Padding is the stride minus the used bytes; a stride of 32 with 30 used bytes leaves 2
		// bytes skipped per row.
		int padding = this.bitmapData.GetStride() - rowLength;
		int height = this.bitmapData.GetHeight();
		if (rowLength < 0 || padding < 0 || height < 0)
		{
			throw new InvalidDataException();
		}
		if (height > 0 && reader.BaseStream.CanSeek)
		{
			// The last row needs no trailing padding; with height 3, rowLength 30 and padding 2,
			// this gives 2 * 32 + 30 = 94 bytes.
			long required = ((long)height - 1) * ((long)rowLength + padding) + rowLength;
			if (required > reader.BaseStream.Length - reader.BaseStream.Position)
			{
				throw new InvalidDataException();
			}
		}
		rows = new byte[height][];
		for (row = 0; row < rows.Length; row++)
		{
			rows[row] = reader.ReadBytes(rowLength);
			// Seekable streams skip padding by seeking; others read and discard it.
			if (reader.BaseStream.CanSeek)
			{
				reader.BaseStream.Seek((long)padding, SeekOrigin.Current);
			}
			else if (padding > 0)
			{
				reader.ReadBytes(padding);
			}
		}
		imageData.SetRows(rows);
		return imageData;
	}
}
