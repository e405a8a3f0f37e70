internal sealed partial class YCbCrTo555Converter : ColorConverterBase
{
	/// <summary>
	/// Sets the 0.299, 0.587 and 0.114 luma weights and builds the table right away, because
	/// ConvertRow reads only conversionTable.
	/// </summary>
	public YCbCrTo555Converter()
	{
		this.redWeight = 0.299D;
		this.greenWeight = 0.587D;
		this.blueWeight = 0.114D;
		this.BuildConversionTable();
	}
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (var row = 0; row < rows; row++)
		{
			int index, red, green, blue, destIndex, x;
			int luma, cb, cr, packed;
			var rowStart = sourceOffset + this.SourceStride * row;
			destIndex = row * destinationStride + destinationOffset;
			for (x = 0; x < width; x++)
			{
				// Each pixel is three bytes (Y, Cb, Cr), found from x alone.
				index = x * 3 + rowStart;
				luma = source[index++];
				cb = source[index++];
				cr = source[index];
				// Table entries are 16.16 fixed point, and summing then shifting right by 16 gives
				// the integer channel. For example, Y 100 with Cr 128 gives 100 * 65536 + 0, which
				// yields red 100.
				red = (this.conversionTable[luma] + this.conversionTable[cr + 768]) >> 16;
				green = (this.conversionTable[luma + 256] + this.conversionTable[cb + 1024] + this.conversionTable[cr + 1280]) >> 16;
				blue = (this.conversionTable[luma + 512] + this.conversionTable[cb + 1536]) >> 16;
				// The shifted sums can fall outside 0..255, so each channel is clamped before
				// packing.
				if (red < 0)
				{
					red = 0;
				}
				else if (red > 255)
				{
					red = 255;
				}

				if (green < 0)
				{
					green = 0;
				}
				else if (green > 255)
				{
					green = 255;
				}

				if (blue < 0)
				{
					blue = 0;
				}
				else if (blue > 255)
				{
					blue = 255;
				}

				// Each channel is reduced to 5 bits by dividing by 8.2258… and rounding. Blue
				// fills bits 0 to 4, green bits 5 to 9 and red bits 10 to 14, and the result is
				// stored low byte first.
				packed = (31 & (int)((blue / 8.225806451612904D) + 0.5D)) | ((31 & (int)((green / 8.225806451612904D) + 0.5D)) << 5) | ((31 & (int)((red / 8.225806451612904D) + 0.5D)) << 10);
				destination[destIndex++] = (byte)packed;
				destination[destIndex++] = (byte)((packed & 65280) >> 8);
			}
		}
	}

	/// <summary>
	/// Rounds value * 65536 to the nearest integer for non-negative input. For example, 1.402 gives
	/// 91881.
	/// </summary>
	private static int ToFixedPoint(double value)
	{
		var scaled = value;
		var result = (int)((scaled * 65536D) + 0.5D);
		return result;
	}
	/// <summary>
	/// Builds seven 256-entry slices. Luma times 65536 is stored three times, at 0, 256 and 512.
	/// Cr-to-red sits at 768, Cb-to-green at 1024, Cr-to-green at 1280 and Cb-to-blue at 1536, each
	/// scaled by (i - 128).
	/// </summary>
	private void BuildConversionTable()
	{
		int i;
		// With these weights the factors come out as 1.402 for red, about 0.344 and 0.714 for
		// green, and 1.772 for blue.
		var crToRed = 2D - (2D * this.redWeight);
		var cbToGreen = (this.blueWeight * (2D - (2D * this.blueWeight))) / this.greenWeight;
		var crToGreen = (this.redWeight * (2D - (2D * this.redWeight))) / this.greenWeight;
		var cbToBlue = 2D - (2D * this.blueWeight);
		this.conversionTable = new int[1792];
		for (i = 0; i < 256; i++)
		{
			this.conversionTable[i] = 65536 * i;
			this.conversionTable[i + 256] = 65536 * i;
			this.conversionTable[i + 512] = 65536 * i;
			this.conversionTable[i + 768] = ToFixedPoint(crToRed) * (i - 128);
			// The green factors are negated, so Cb or Cr above 128 lowers green.
			this.conversionTable[i + 1024] = -ToFixedPoint(cbToGreen) * (i - 128);
			this.conversionTable[i + 1280] = -ToFixedPoint(crToGreen) * (i - 128);
			this.conversionTable[i + 1536] = ToFixedPoint(cbToBlue) * (i - 128);
		}
	}
}
