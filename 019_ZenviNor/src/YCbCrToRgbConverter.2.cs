/// <summary>
/// Converts three-component pixels with fixed-point lookup tables.
/// </summary>
internal sealed class YCbCrToRgbConverter : ConverterBase
{
	private int[] _lut;

	/// <summary>
	/// Initializes a new instance of the <see cref="YCbCrToRgbConverter" /> class.
	/// </summary>
	public YCbCrToRgbConverter()
	{
	}

	/// <summary>
	/// Fix-point coefficients have 16-bit fraction part.
	/// </summary>
	/// <param name="fraction">The part.</param>
	/// <returns>Converted double value.</returns>
	private static int FixedPointCoef(double fraction)
	{
		// Values use 16.16 fixed point; for example, 0.299 becomes 19595.
		int tmp_coef = (int)(fraction * 65536.0 + 0.5);
		return tmp_coef;
	}

	/// <inheritdoc />
	protected override void InitializeTables()
	{
		this._lut = new int[256 * 8];
		int i = 0;
		while (i <= 255)
		{
			this._lut[i] = FixedPointCoef(0.299) * i;
			this._lut[i + 256] = FixedPointCoef(0.587) * i;
			// 32768 is the rounding half, added once per output sum through the third table.
			this._lut[i + 512] = FixedPointCoef(0.114) * i + 32768;
			this._lut[i + 768] = -FixedPointCoef(0.16874) * i;
			this._lut[i + 1024] = -FixedPointCoef(0.33126) * i;
			// 8388608 is 128 << 16 and offsets the chroma to its midpoint. The table is shared as
			// the Cr term for red in the third output.
			this._lut[i + 1280] = FixedPointCoef(0.5) * i + 8388608 + 32768 - 1;
			this._lut[i + 1536] = -FixedPointCoef(0.41869) * i;
			this._lut[i + 1792] = -FixedPointCoef(0.08131) * i;
			++i;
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
		int nDest, nTemp;
		byte first, second, third;

		int nLine = 0;
		while (nLine < height)
		{
			nDest = nLine * destinationStride + destinationStartOffset;
			nTemp = startOffset + this.SourceStride * nLine;
			int pixel = 0;
			while (pixel < width)
			{
				first = buffer[nTemp++];
				second = buffer[nTemp++];
				third = buffer[nTemp++];
				// Each output is the sum of three table entries shifted down by 16 bits.
				destination[nDest++] = (byte)((this._lut[first] +
					this._lut[second + 256] + this._lut[third + 512]) >> 16);
				destination[nDest++] = (byte)((this._lut[first + 768] +
					this._lut[second + 1024] + this._lut[third + 1280]) >> 16);
				destination[nDest++] = (byte)((this._lut[first + 1280] +
					this._lut[second + 1536] + this._lut[third + 1792]) >> 16);
				pixel++;
			}

			nLine++;
		}
	}
}
