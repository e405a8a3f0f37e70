internal sealed partial class PaletteDitherConverter3 : ColorConverterBase
{
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		// Picks the bit position of the first pixel within its output byte. For example, with 2
		// pixels per byte, a 4-bit target and startBit landing on pixel 1, the shift is (2 - 1 -
		// 1) * 4 = 0, which is the low nibble.
		var shift = (this.PixelsPerByte - ((startBit / this.SourceBitsPerPixel) % this.PixelsPerByte) - 1) * this.TargetBitsPerPixel;
		this.DitherRow(source, sourceOffset, startBit, width, rows, destination, destinationOffset, destinationStride, shift);
	}
	protected sealed override void InitializeTables()
	{
		base.InitializeTables();
		// Targets of 8 bits or fewer need a Palette, and a missing one throws
		// ArgumentNullException.
		if (this.TargetBitsPerPixel <= 8)
		{
			if (this.Palette == null)
			{
				throw new System.ArgumentNullException(ResourceStrings.GetString(37573370));
			}
		}

		this.colorHash = new PaletteColorHash(this.Palette);
		// A 4-bit target gives 16 colors, maxIndex 15 and initialShift 4, so a fresh byte starts
		// in its high nibble.
		var colorCount = (int)System.Math.Pow(2, this.TargetBitsPerPixel);
		this.maxIndex = colorCount - 1;
		this.initialShift = 8 - this.TargetBitsPerPixel;
	}
	/// <summary>
	/// Converts YCbCr pixels to RGB through the shared tables, finds the nearest palette index for
	/// each, and packs the indices into bytes starting from startShift, with the high bits first.
	/// </summary>
	protected void DitherRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride, int startShift)
	{
		int srcIndex;
		for (var row = 0; row < rows; row++)
		{
			var rowStart = sourceOffset + this.SourceStride * row;
			var destIndex = row * destinationStride + destinationOffset;
			var accumulator = this.pendingByte;
			var shift = startShift;
			var limitOffset = RangeLimit.SampleRangeLimitOffset;
			var limitTable = RangeLimit.Table;
			srcIndex = rowStart;
			for (var x = 0; x < width; x++)
			{
				var luma = source[srcIndex++];
				var cb = source[srcIndex++];
				var cr = source[srcIndex++];
				// Red and blue add their table offsets directly. Green sums two fixed-point table
				// values and shifts them right by 16 first. Each result is read from
				// RangeLimit.Table.
				var red = limitTable[limitOffset + luma + ColorConverterBase.CrToRed[cr]];
				var green = limitTable[limitOffset + luma + MathHelper.ShiftRight((ColorConverterBase.CbToGreen[cb] + ColorConverterBase.CrToGreen[cr]), 16)];
				var blue = limitTable[limitOffset + luma + ColorConverterBase.CbToBlue[cb]];
				// The top byte set by -16777216 gives the color an alpha of 255.
				var argb = -16777216 | (red << 16) | (green << 8) | blue;
				int colorIndex;
				colorIndex = this.colorHash.GetNearestColorIndex(argb);
				// Indexes beyond the target's color count are replaced by FallbackColorIndex.
				if (colorIndex > this.maxIndex)
				{
					colorIndex = this.FallbackColorIndex;
				}

				// For example, a 4-bit target with index 9 at shift 4 gives 0x90. The next pixel
				// at shift 0 fills the low nibble, and then the byte is written.
				var bits = (byte)(colorIndex << shift);
				accumulator |= bits;
				shift -= this.TargetBitsPerPixel;
				// The last pixel of a row also writes its byte, so each row ends on a byte
				// boundary with any unused low bits left at zero.
				if (shift < 0 || x + 1 == width)
				{
					shift = this.initialShift;
					destination[destIndex++] = accumulator;
					accumulator = 0;
				}
			}

			this.pendingByte = accumulator;
		}
	}
}
