/*
 * Decodes 16-bit-per-channel RGBA rows stored as horizontal differences. Each pixel's four 16-bit
 * deltas are added to running sums that wrap at 65536, and the sums are scaled to 8 bits and
 * packed into one ARGB int. The sums live in fields, so a row can be decoded across several calls.
 * BeginRow clears them, and CopyPixels advances them without writing output so that later pixels
 * in the row still start from the right totals.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class TiffRgbaDeltaDecoder : BitPackedPixelWriter {
	/// <summary>
	/// Offset advances by this many bytes per pixel, while eight bytes are read at each position.
	/// </summary>
	readonly int bytesPerPixel;
	readonly bool isLittleEndian;
	/// <summary>
	/// Running per-channel totals within the current row, carried between calls.
	/// </summary>
	int redSum;
	int greenSum;
	int blueSum;
	int alphaSum;

	public TiffRgbaDeltaDecoder(int bitsPerPixel, int samplesPerPixel, int bitsPerSample, Rectangle area, TiffByteOrder byteOrder) : base(bitsPerPixel, samplesPerPixel, bitsPerSample, area) {
		bytesPerPixel = bitsPerPixel / 8;
		isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}

	protected override void WritePixels(object destination, ref int destinationIndex, byte[] data, int offset, int rowIndex, int count) {
		var red = redSum;
		var green = greenSum;
		var blue = blueSum;
		var alpha = alphaSum;

		var littleEndian = isLittleEndian;

		// This is 1.0F / 257 without any arithmetic inside a loop body
		var scale = 0.003891050583657588F;

		for (var i = 0; i < count; ++i) {
			int redByte, greenByte, blueByte, alphaByte;

			if (littleEndian) {
				// Little-endian
				var deltaRed = data[offset + 1] << 8 | data[offset + 0];
				var deltaGreen = data[offset + 3] << 8 | data[offset + 2];
				var deltaBlue = data[offset + 5] << 8 | data[offset + 4];
				var deltaAlpha = data[offset + 7] << 8 | data[offset + 6];

				// Masking keeps 16-bit wrap-around; for example 0xFFF0 plus a delta of 0x0020
				// gives 0x0010.
				red = (red + deltaRed) & 0xFFFF;
				green = (green + deltaGreen) & 0xFFFF;
				blue = (blue + deltaBlue) & 0xFFFF;
				alpha = (alpha + deltaAlpha) & 0xFFFF;
			}
			else {
				// Big-endian
				var deltaRed = data[offset + 0] << 8 | data[offset + 1];
				var deltaGreen = data[offset + 2] << 8 | data[offset + 3];
				var deltaBlue = data[offset + 4] << 8 | data[offset + 5];
				var deltaAlpha = data[offset + 6] << 8 | data[offset + 7];

				red = (red + deltaRed) & 0xFFFF;
				green = (green + deltaGreen) & 0xFFFF;
				blue = (blue + deltaBlue) & 0xFFFF;
				alpha = (alpha + deltaAlpha) & 0xFFFF;
			}

			// Adding 0.5 rounds to nearest: 65535 scales to 255.0 and becomes 255, while 128 gives
			// about 0.498, plus 0.5 truncates to 0.
			redByte = (int)(((float)red) * scale + 0.5F);
			greenByte = (int)(((float)green) * scale + 0.5F);
			blueByte = (int)(((float)blue) * scale + 0.5F);
			alphaByte = (int)(((float)alpha) * scale + 0.5F);

			if (redByte > 0xFF) {
				redByte = 0xFF;
			}
			if (greenByte > 0xFF) {
				greenByte = 0xFF;
			}
			if (blueByte > 0xFF) {
				blueByte = 0xFF;
			}
			if (alphaByte > 0xFF) {
				alphaByte = 0xFF;
			}

			// Packed with alpha in the top byte, then red, green and blue.
			var pixel = (alphaByte << 24) | (redByte << 16) | (greenByte << 8) | (blueByte);
			var pixels = (int[])destination;
			pixels[destinationIndex++] = pixel;

			offset += bytesPerPixel;
		}

		// Storing the totals back lets the next call for the same row continue from the last
		// pixel.
		redSum = red;
		greenSum = green;
		blueSum = blue;
		alphaSum = alpha;
	}

	protected override void CopyPixels(byte[] data, int offset, int rowIndex, int count) {
		var red = redSum;
		var green = greenSum;
		var blue = blueSum;
		var alpha = alphaSum;

		var littleEndian = isLittleEndian;

		for (var i = 0; i < count; ++i) {
			int deltaRed, deltaGreen, deltaBlue, deltaAlpha;

			if (littleEndian) {
				// Little-endian
				deltaRed = data[offset + 1] << 8 | data[offset + 0];
				deltaGreen = data[offset + 3] << 8 | data[offset + 2];
				deltaBlue = data[offset + 5] << 8 | data[offset + 4];
				deltaAlpha = data[offset + 7] << 8 | data[offset + 6];
			}
			else {
				// Big-endian
				deltaRed = data[offset + 0] << 8 | data[offset + 1];
				deltaGreen = data[offset + 2] << 8 | data[offset + 3];
				deltaBlue = data[offset + 4] << 8 | data[offset + 5];
				deltaAlpha = data[offset + 6] << 8 | data[offset + 7];
			}

			red = (red + deltaRed) & 0xFFFF;
			green = (green + deltaGreen) & 0xFFFF;
			blue = (blue + deltaBlue) & 0xFFFF;
			alpha = (alpha + deltaAlpha) & 0xFFFF;

			offset += bytesPerPixel;
		}

		redSum = red;
		greenSum = green;
		blueSum = blue;
		alphaSum = alpha;
	}

	/// <summary>
	/// Each row starts its differences from zero.
	/// </summary>
	protected override void BeginRow() {
		alphaSum = 0;
		redSum = 0;
		greenSum = 0;
		blueSum = 0;
	}
}
