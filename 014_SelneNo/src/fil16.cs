using System;
using SelneNo;

/// <summary>
/// Reads 1-bit pixels packed row after row with no row padding, least significant bit first.
/// </summary>
internal sealed class BitPackedPixelReader
{
	private readonly int[][] _uint8Lookup;
	private readonly byte[] _buffer;
	private readonly int originalWidth;

	private static readonly byte[] _bitmask = { 1, 2, 4, 8, 16, 32, 64, 128 };

	public BitPackedPixelReader(byte alpha, byte[] imageData, Rectangle bounds, IColorPalette palette)
	{
		// An empty array is rejected with the same exception as null.
		if (imageData == null || imageData.Length == 0)
			throw new ArgumentNullException("imageData");

		int[] cols = CreateColors(alpha, palette);
		_uint8Lookup = CreateLookup(cols);
		_buffer = imageData;
		originalWidth = bounds.Width;
	}

	public int GetPixel(int x, int y)
	{
		// Allocates a one-element array per call.
		return GetPixelRow(new Rectangle(x, y, 1, 1))[0];
	}

	public int[] GetPixelRow(Rectangle bounds)
	{
		int offset_x = 0;
		int start_bit, next_bit, i, c, count, byteIndex;
		int limit = bounds.Width;
		int[] resultPixelData = new int[bounds.Width * bounds.Height];

		// Bit index of a pixel is x + y * originalWidth; e.g. width 10, (3, 2) gives bit 23, byte
		// 2, bit 7.
		start_bit = bounds.Left + (bounds.Top * originalWidth);
		for (i = 0; i < bounds.Height; i++)
		{
			c = offset_x;
			next_bit = start_bit % 8;
			limit = bounds.Width;
			// The first copy only reaches the next byte boundary; e.g. next_bit 5 copies 3 pixels,
			// then whole bytes follow.
			count = Math.Min(8 - next_bit, limit);
			byteIndex = start_bit / 8;
			while (count > 0)
			{
				// Bounds reaching past the buffer throw IndexOutOfRangeException.
				Array.Copy(_uint8Lookup[_buffer[byteIndex]], next_bit, resultPixelData, c, count);
				c += count;
				limit -= count;
				next_bit = 0;
				byteIndex++;
				count = Math.Min(8, limit);
			}
			offset_x += bounds.Width;
			start_bit += originalWidth;
		}
		return resultPixelData;
	}

	static int[] CreateColors(byte alpha, IColorPalette palette)
	{
		//zero color
		int firstColor = (alpha << 24) | (ColorConversion4.GetWhiteArgb() & 0xFFFFFF);
		//one color
		int secondColor = (alpha << 24) | (ColorConversion4.GetBlackArgb() & 0xFFFFFF);

		if (palette != null && palette.EntriesCount != 0)
		{
			firstColor = palette.GetArgb32Color(palette.GetNearestColorIndex(firstColor));
			secondColor = palette.GetArgb32Color(palette.GetNearestColorIndex(secondColor));
			// Both colours snapped to one entry; the fallback still throws below when the
			// palette's first and last colours match.
			if (secondColor == firstColor)
			{
				//fall back to the first and the last palette colors
				firstColor = palette.GetArgb32Color(0);
				secondColor = palette.GetArgb32Color(palette.EntriesCount - 1);
			}
		}

		if (firstColor == secondColor)
			throw new ArgumentException("firstColor and secondColor could not be the same.", "gifPalette");

		return new[] { firstColor, secondColor };
	}

	static int[][] CreateLookup(int[] lookup)
	{
		int[][] result = new int[256][];
		for (int i = 0; i < 256; i++)
		{
			result[i] = new int[8];
			for (int j = 0; j < 8; j++)
				result[i][j] = lookup[(i & _bitmask[j]) >> j];
		}
		return result;
	}
}

internal abstract class RowEncoderBase : DicomImageHandler
{
	protected abstract int GetBitsPerSample();
	protected abstract void WriteRgbPixel(int offset, byte r, byte g, byte b, byte[] buffer);

	public override void WriteRegion(Rectangle bounds)
	{
		Rectangle imageBounds = GetSourceImage().Bounds;

		if (bounds.IntersectsWith(imageBounds))
		{
			if (imageBounds.Contains(bounds))
			{
				//all the updated pixels are within the image bounds
				int[] pd = LoadPixels(bounds);
				WritePixels(pd, 0, pd.Length);
				return;
			}

			//some updated pixels were actually inside the image bounds, some not
			//the actually saveable bounds are the intersection of these.
			Rectangle innerBounds = Rectangle.Intersect(imageBounds, bounds);

			//get the pixel data of saveable area.
			int[] innerPixelData = LoadPixels(innerBounds);

			//now output the data one whole row as a time
			//to pad the rows that were partially invalid.
			WritePaddedRows(bounds, innerBounds, innerPixelData);
		}
		else
		{
			//all the updated pixels were outside the image bounds.
			WriteFiller(bounds.Width * bounds.Height);
		}
	}

	private void WritePaddedRows(Rectangle bounds, Rectangle innerBounds, int[] innerPixelData)
	{
		WriteFiller(bounds.Width * (innerBounds.Top - bounds.Top));

		if (bounds.Width == innerBounds.Width)
		{
			//all pixels in this image are saveable
			WritePixels(innerPixelData, 0, innerPixelData.Length);
		}
		else
		{
			//some of the pixels in this image aren't saveable. we'll fill one buffer one whole row at a time.
			var innerDataOffset = 0;
			byte[] rowsBuffer = CreateBuffer(bounds.Width * innerBounds.Height);
			int rowsOffset = 0;
			// Example: bounds 10 wide starting 2 left of an image 6 wide give each row 2 filler, 6
			// pixels, 2 filler.
			for (int i = 0; i < innerBounds.Height; i++)
			{
				//before the saveable area
				FillBackground(rowsBuffer, rowsOffset, innerBounds.Left - bounds.Left);
				rowsOffset += innerBounds.Left - bounds.Left;

				//the saveable area
				FillPixels(rowsBuffer, rowsOffset, innerPixelData, innerDataOffset, innerBounds.Width);
				rowsOffset += innerBounds.Width;
				innerDataOffset += innerBounds.Width;

				//after the saveable area
				FillBackground(rowsBuffer, rowsOffset, bounds.Right - innerBounds.Right);
				rowsOffset += bounds.Right - innerBounds.Right;
			}
			GetOutputStream().Write(rowsBuffer, 0, rowsBuffer.Length);
		}

		//outwith the area not containing any saveable pixels at all
		WriteFiller(bounds.Width * (bounds.Bottom - innerBounds.Bottom));
	}

	private void WritePixels(int[] pixels, int start, int length)
	{
		var buffer = CreateBuffer(length);

		FillPixels(buffer, 0, pixels, start, length);

		GetOutputStream().Write(buffer, 0, buffer.Length);
	}

	private void FillPixels(byte[] buffer, int bufferOffset, int[] pixels, int start, int length)
	{
		for (int offset = 0; offset < length; offset++)
		{
			int val = pixels[start + offset];
			// Only RGB is taken from the ARGB value; alpha is dropped.
			byte r = (byte)(val >> 16);
			byte g = (byte)(val >> 8);
			byte b = (byte)val;
			WriteRgbPixel(bufferOffset + offset, r, g, b, buffer);
		}
	}

	private byte[] CreateBuffer(int length)
	{
		// Byte count rounded up to even, e.g. 3 pixels with GetBitsPerSample 3 gives 9, rounded to
		// 10.
		return new byte[IntegerMath.RoundUpToEven(length * GetBitsPerSample())];
	}

	private void WriteFiller(int length)
	{
		// Zero length writes nothing, not even padding.
		if (length == 0)
			return;
		byte[] buffer = CreateBuffer(length);
		FillBackground(buffer, 0, length);

		//write out the filler pixels
		GetOutputStream().Write(buffer, 0, buffer.Length);
	}

	private void FillBackground(byte[] buffer, int start, int length)
	{
		if (GetSourceImage().HasBackgroundColor)
		{
			var color = GetSourceImage().BackgroundColor;
			//a zeroed buffer is already black, which is the common scenario.
			if (color.R != 0 || color.G != 0 || color.B != 0)
			{
				//only if the background isn't neutral do we have to transform all the pixels.
				for (int i = 0; i < length; i++)
					WriteRgbPixel(start + i, color.R, color.G, color.B, buffer);
			}
		}
	}
}
