/*
 * Decodes rows of RGB pixels stored as 16-bit differences from the previous pixel. Each channel
 * keeps a running sum that BeginRow resets to zero. WritePixels adds each delta and packs an
 * opaque 8-bit ARGB value, while CopyPixels only advances the sums. The sums are written back to
 * the fields after every call, so one row can be split over several calls.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class Rgb48PredictorDecoder : BitPackedPixelWriter
{
	private readonly int bytesPerPixel;

	private readonly bool isLittleEndian;

	private int lastRed;

	private int lastGreen;

	private int lastBlue;

	public Rgb48PredictorDecoder(int bpp, int source, int destination, Rectangle dest, TiffByteOrder order)
		: base(bpp, source, destination, dest)
	{
		// Number of bytes to step per pixel; only the first 6 are read. For example, 48 bpp gives
		// 6.
		bytesPerPixel = bpp / 8;
		isLittleEndian = order == TiffByteOrder.LittleEndian;
	}

	protected override void WritePixels(object decoded, ref int index, byte[] rawBuffer, int offset, int row, int count)
	{
		int[] pixels = (int[])decoded;
		int red = lastRed;
		int green = lastGreen;
		int blue = lastBlue;
		int step = bytesPerPixel;
		bool littleEndian = isLittleEndian;
		// Maps 0–65535 onto 0–255. For example, 65535 * scale + 0.5 truncates to 255, and 32768
		// gives 128.
		float scale = 0.0038910506f;
		for (int i = 0; i < count; i++)
		{
			int deltaRed;
			int deltaGreen;
			int deltaBlue;
			if (littleEndian)
			{
				// Little-endian input puts the low byte first, and big-endian input puts the high
				// byte first.
				deltaRed = (rawBuffer[offset + 1] << 8) | rawBuffer[offset];
				deltaGreen = (rawBuffer[offset + 3] << 8) | rawBuffer[offset + 2];
				deltaBlue = (rawBuffer[offset + 5] << 8) | rawBuffer[offset + 4];
			}
			else
			{
				deltaRed = (rawBuffer[offset] << 8) | rawBuffer[offset + 1];
				deltaGreen = (rawBuffer[offset + 2] << 8) | rawBuffer[offset + 3];
				deltaBlue = (rawBuffer[offset + 4] << 8) | rawBuffer[offset + 5];
			}
			// Masking wraps the sum modulo 65536. For example, 65000 + 1000 = 66000 becomes 464.
			red = (red + deltaRed) & 0xFFFF;
			green = (green + deltaGreen) & 0xFFFF;
			blue = (blue + deltaBlue) & 0xFFFF;
			int red8 = (int)((float)red * scale + 0.5f);
			int green8 = (int)((float)green * scale + 0.5f);
			int blue8 = (int)((float)blue * scale + 0.5f);
			if (red8 > 255)
			{
				red8 = 255;
			}
			if (green8 > 255)
			{
				green8 = 255;
			}
			if (blue8 > 255)
			{
				blue8 = 255;
			}
			int color = unchecked((int)0xFF000000u) | (red8 << 16) | (green8 << 8) | blue8;
			pixels[index++] = color;
			offset += step;
		}
		lastRed = red;
		lastGreen = green;
		lastBlue = blue;
	}

	/// <summary>
	/// Consumes count pixels without producing output, so a later WritePixels call in the same row
	/// starts from the correct running values.
	/// </summary>
	protected override void CopyPixels(byte[] rawBuffer, int offset, int row, int count)
	{
		bool littleEndian = isLittleEndian;
		int red = lastRed;
		int green = lastGreen;
		int blue = lastBlue;
		for (int i = 0; i < count; i++)
		{
			int deltaRed;
			int deltaGreen;
			int deltaBlue;
			if (littleEndian)
			{
				deltaRed = (rawBuffer[offset + 1] << 8) | rawBuffer[offset];
				deltaGreen = (rawBuffer[offset + 3] << 8) | rawBuffer[offset + 2];
				deltaBlue = (rawBuffer[offset + 5] << 8) | rawBuffer[offset + 4];
			}
			else
			{
				deltaRed = (rawBuffer[offset] << 8) | rawBuffer[offset + 1];
				deltaGreen = (rawBuffer[offset + 2] << 8) | rawBuffer[offset + 3];
				deltaBlue = (rawBuffer[offset + 4] << 8) | rawBuffer[offset + 5];
			}
			red = (red + deltaRed) & 0xFFFF;
			green = (green + deltaGreen) & 0xFFFF;
			blue = (blue + deltaBlue) & 0xFFFF;
			offset += bytesPerPixel;
		}
		lastRed = red;
		lastGreen = green;
		lastBlue = blue;
	}

	protected override void BeginRow()
	{
		lastRed = 0;
		lastGreen = 0;
		lastBlue = 0;
	}
}
