/*
 * Packs rows of ARGB pixels into 4-bit palette indices, two pixels per byte with the first in the
 * high nibble. For uncompressed output it writes into the given buffer. When the header asks for
 * RLE4 it packs the same way, then builds a run-length stream and stores that as the row buffer
 * instead.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Bmp;
using System;
using System.Collections.Generic;

internal sealed class Bmp4BitPixelPacker : ColorPaletteImage
{
	public Bmp4BitPixelPacker(BmpFile bmpFile, StreamContainer streamContainer, IColorPalette palette) : base(bmpFile, streamContainer, palette)
	{
	}

	protected override void PackRow(byte[] buffer, int[] pixels, Rectangle area, ScanlineReaderBase.ScanlineBounds bounds)
	{
		int byteIndex;
		int bitOffset;
		byte packed;
		int colorIndex;
		int height = area.Height;
		int width = area.Width;
		int pixelIndex;
		int count;
		BitmapCompression compression = this.GetImageHeader().GetCompression();
		if (compression == BitmapCompression.Rle4)
		{
			this.PackRle4(buffer, pixels, bounds, height, width);
			return;
		}
		for (int row = 0; row < height; row++)
		{
			pixelIndex = width * row;
			byteIndex = bounds.EndByte * row;
			bitOffset = bounds.StartBit;
			int remaining = width;
			while (remaining > 0)
			{
				// A byte takes two pixels from bit offset 0 and one from offset 4. Values are ORed
				// in, so bits already in the byte are kept: indices 3 and 10 at offset 0 give
				// 0x3A.
				count = Math.Min(remaining, (8 - bitOffset) / 4);
				packed = buffer[byteIndex];
				for (int i = 0; i < count; i++)
				{
					// Each colour is mapped to the nearest entry of the cached palette, and only
					// its low 4 bits are kept.
					colorIndex = this.GetCachedPalette().GetNearestColorIndex(pixels[pixelIndex++]);
					colorIndex = (colorIndex & 0xF) << (4 - bitOffset);
					packed = (byte)(packed | colorIndex);
					bitOffset = bitOffset + 4;
				}
				remaining = remaining - count;
				buffer[byteIndex++] = packed;
				bitOffset = 0;
			}
		}
	}

	/// <summary>
	/// Runs count pixels, not bytes, and each run is emitted as a length byte followed by the
	/// packed byte: a 4-pixel row of index 5 gives 4, 0x55, 0, 0.
	/// </summary>
	private void PackRle4(byte[] buffer, int[] pixels, ScanlineReaderBase.ScanlineBounds bounds, int height, int width)
	{
		int runLength;
		int totalLength = 0;
		byte runValue;
		byte packed;
		List<byte> result = new List<byte>();
		int colorIndex;
		int count;
		byte[] runBytes;
		byte[] tailBytes;
		int pixelIndex;
		int bitOffset;
		byte[] endBytes;
		for (int row = 0; row < height; row++)
		{
			pixelIndex = width * row;
			int byteIndex = bounds.EndByte * row;
			bitOffset = bounds.StartBit;
			int remaining = width;
			runValue = 0;
			runLength = 0;
			List<byte> rowBytes = new List<byte>();
			int encodedPixels = 0;
			while (remaining > 0)
			{
				count = Math.Min(remaining, (8 - bitOffset) / 4);
				packed = buffer[byteIndex];
				for (int i = 0; i < count; i++)
				{
					colorIndex = this.GetCachedPalette().GetNearestColorIndex(pixels[pixelIndex++]);
					colorIndex = (colorIndex & 0xF) << (4 - bitOffset);
					packed = (byte)(packed | colorIndex);
					bitOffset = bitOffset + 4;
				}
				if (remaining == width)
				{
					// The first packed byte of each row seeds the run value.
					runValue = packed;
				}
				remaining = remaining - count;
				if (packed == runValue && runLength < 127)
				{
					runLength = runLength + count;
				}
				else
				{
					runBytes = new byte[2]
					{
						(byte)runLength,
						runValue
					};
					rowBytes.AddRange(runBytes);
					encodedPixels = encodedPixels + runLength;
					totalLength = totalLength + 2;
					runLength = count;
					runValue = packed;
				}
				bitOffset = 0;
			}
			totalLength = totalLength + 4;
			if (encodedPixels != width)
			{
				tailBytes = new byte[4]
				{
					(byte)runLength,
					runValue,
					0,
					0
				};
				rowBytes.AddRange(tailBytes);
			}
			else
			{
				endBytes = new byte[2];
				rowBytes.AddRange(endBytes);
			}
			// Each row is inserted in front of those already built, so the stream lists rows from
			// the last one processed to the first.
			result.InsertRange(0, rowBytes);
		}
		endBytes = new byte[2]
		{
			0,
			1
		};
		// The 0, 1 pair closes the stream. The row buffer's size comes from totalLength, which
		// counts 2 per run and 4 per row.
		result.AddRange(endBytes);
		this.SetRowBuffer(new byte[totalLength + 2]);
		result.CopyTo(this.GetRowBuffer());
	}
}
