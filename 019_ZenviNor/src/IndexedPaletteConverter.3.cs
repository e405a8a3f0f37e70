using System;

/// <summary>
/// Maps packed palette indexes to the target palette through a lookup table.
/// </summary>
internal sealed class IndexedPaletteConverter : ConverterBase
{
	private byte[] _lut;

	/// <summary>
	/// Initializes a new instance of the <see cref="IndexedPaletteConverter"/> class.
	/// </summary>
	public IndexedPaletteConverter()
	{
	}

	/// <inheritdoc />
	protected override void InitializePalette()
	{
		if (this.Palette == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778731192));
		}

		if (this.TargetPalette == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778731148));
		}

		this._lut = new byte[256];
		// This is the number of palette entries for BitsPerPixel; for example, 4 bits gives 16.
		int bitsPerPixelInv = (int)Math.Pow(2, this.BitsPerPixel);
		byte newByte;
		int pixelsCount;
		int mask;
		int maxIndex;
		byte[] newColormap;
		int index;
		int shiftValue;
		int currValue;
		newColormap = null;
		// The table maps whole bytes, with 8/BitsPerPixel indices packed into each one, so
		// BitsPerPixel must divide 8.
		pixelsCount = 8 / this.BitsPerPixel;
		mask = bitsPerPixelInv - 1;
		maxIndex = mask;
		if (this.DitheringMethod == ZenviNor.DitheringMethods.CustomConverter)
		{
			newColormap = this.CreateDitherMap(this.DitherOptions, this.SourceFormat, this.SourceFormat, bitsPerPixelInv, bitsPerPixelInv);
			for (int i = 0; i < 256; i++)
			{
				// The leftmost pixel lives in the high bits; the shift falls by BitsPerPixel for
				// each pixel.
				shiftValue = 8 - this.BitsPerPixel;
				newByte = 0;
				int j = 0;
				while (j < pixelsCount)
				{
					index = (i >> shiftValue) & mask;
					int newIndex = newColormap[index];
					newByte |= (byte)(newIndex << shiftValue);
					shiftValue -= this.BitsPerPixel;
					j++;
				}

				this._lut[i] = newByte;
			}
		}
		else
		{
			int[] colors = ConverterBase.ConvertPalette(this.Palette, this.BitsPerPixel).Argb32Entries;
			var colorFinder = new NearestColorFinder(this.TargetPalette);
			for (int i = 0; i < 256; i++)
			{
				shiftValue = 8 - this.BitsPerPixel;
				newByte = 0;
				int j = 0;
				while (j < pixelsCount)
				{
					index = (i >> shiftValue) & mask;
					currValue = colors[index];
					int newIndex = colorFinder.GetNearestColorIndex(currValue);
					// Indices that cannot fit in BitsPerPixel bits are replaced by
					// BackgroundIndex.
					if (newIndex > maxIndex)
					{
						newIndex = this.BackgroundIndex;
					}

					newByte |= (byte)(newIndex << shiftValue);
					shiftValue -= this.BitsPerPixel;
					j++;
				}

				this._lut[i] = newByte;
			}
		}
	}

	/// <summary>
	/// Converts the pixels to the destination buffer.
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	/// <param name="startOffset">The start offset.</param>
	/// <param name="bitOffset">The bit offset.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="destination">The destination.</param>
	/// <param name="destinationStartOffset">The destination start offset.</param>
	/// <param name="destinationStride">The destination stride.</param>
	protected override void ConvertPixels(byte[] buffer, int startOffset, int bitOffset, int width, int height, byte[] destination, int destinationStartOffset, int destinationStride)
	{
		int tmp_pixelOffset;
		int nRead, nDest;
		// These are the byte span covering the pixels of one row. For example, bitOffset=4,
		// width=3 and 4 bits per pixel give bytes 0 to 1, that is 2 bytes.
		int tmp_tail = (bitOffset + width * this.BitsPerPixel - 1) / 8;
		int tmp_head = bitOffset / 8;
		int start = tmp_tail - tmp_head + 1;

		nRead = 0;
		while (nRead < height)
		{
			int nOffset = startOffset + this.SourceStride * nRead;
			nDest = nRead * destinationStride + destinationStartOffset;
			tmp_pixelOffset = 0;
			while (tmp_pixelOffset < start)
			{
				// Bytes are mapped in whole. Extra pixels in the edge bytes are remapped too.
				destination[nDest + tmp_pixelOffset] = this._lut[buffer[nOffset + tmp_pixelOffset]];
				tmp_pixelOffset++;
			}

			nRead++;
		}
	}
}
