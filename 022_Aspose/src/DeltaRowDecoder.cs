/*
 * Decodes rows of four 16-bit channels per pixel, where each value is a delta from the previous
 * pixel, into packed 8-bit ARGB integers. The running red, green, blue and alpha totals live in
 * fields, so EmitRun and EmitRowBytes calls within one row continue a single sequence. BeginRow
 * resets these totals to zero. EmitRun writes pixels, while EmitRowBytes only advances the totals.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;

internal sealed class DeltaRowDecoder : PackedBitReader
{
	private readonly int bytesPerPixel;

	private readonly bool isLittleEndian;

	private int lastRed;

	private int lastGreen;

	private int lastBlue;

	private int lastAlpha;

	public DeltaRowDecoder(int pixelLength, int ditheringValue, int width, Rectangle virtualRect, TiffByteOrder byteOrder)
		: base(pixelLength, ditheringValue, width, virtualRect)
	{
		// Input stride per pixel in bytes, e.g. 64 bits gives 8; the four channels are read from
		// the first eight bytes of each pixel.
		bytesPerPixel = pixelLength / 8;
		isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}

	protected override void EmitRun(object bitmap, ref int k, IList<byte> array, int inputIndexOffset, int x, int count)
	{
		int[] pixels = (int[])bitmap;
		int red = lastRed;
		int green = lastGreen;
		int blue = lastBlue;
		int alpha = lastAlpha;
		bool littleEndian = isLittleEndian;
		// Maps the 16-bit range onto 8 bits: 65535 × 0.0038910506 ≈ 255.
		float scale = 0.0038910506f;
		for (int i = 0; i < count; i++)
		{
			int deltaRed;
			int deltaGreen;
			int deltaBlue;
			int deltaAlpha;
			if (littleEndian)
			{
				deltaRed = (array[inputIndexOffset + 1] << 8) | array[inputIndexOffset];
				deltaGreen = (array[inputIndexOffset + 3] << 8) | array[inputIndexOffset + 2];
				deltaBlue = (array[inputIndexOffset + 5] << 8) | array[inputIndexOffset + 4];
				deltaAlpha = (array[inputIndexOffset + 7] << 8) | array[inputIndexOffset + 6];
			}
			else
			{
				deltaRed = (array[inputIndexOffset] << 8) | array[inputIndexOffset + 1];
				deltaGreen = (array[inputIndexOffset + 2] << 8) | array[inputIndexOffset + 3];
				deltaBlue = (array[inputIndexOffset + 4] << 8) | array[inputIndexOffset + 5];
				deltaAlpha = (array[inputIndexOffset + 6] << 8) | array[inputIndexOffset + 7];
			}
			// Each channel accumulates its delta modulo 65536, so a delta of 0xFFFF acts as −1.
			red = (red + deltaRed) & 0xFFFF;
			green = (green + deltaGreen) & 0xFFFF;
			blue = (blue + deltaBlue) & 0xFFFF;
			alpha = (alpha + deltaAlpha) & 0xFFFF;
			int outRed;
			int outGreen;
			int outBlue;
			// A nonzero alpha divides the colours back out of alpha scaled to 65535, e.g. red
			// 16384 with alpha 32768 gives about 32768; zero alpha leaves the colours as they are
			// and avoids dividing by zero.
			if (alpha != 0)
			{
				float alphaScale = 65535f / alpha;
				outRed = (int)(red * alphaScale + 0.5);
				outGreen = (int)(green * alphaScale + 0.5);
				outBlue = (int)(blue * alphaScale + 0.5);
			}
			else
			{
				outRed = red;
				outGreen = green;
				outBlue = blue;
			}
			outRed = (int)(outRed * scale + 0.5f);
			outGreen = (int)(outGreen * scale + 0.5f);
			outBlue = (int)(outBlue * scale + 0.5f);
			int outAlpha = (int)(alpha * scale + 0.5f);
			// Clamping is needed because a colour above its alpha scales past 65535, e.g. red
			// 65535 with alpha 32768 reaches about 510 here; values cannot become negative.
			if (outRed > 255)
			{
				outRed = 255;
			}
			if (outGreen > 255)
			{
				outGreen = 255;
			}
			if (outBlue > 255)
			{
				outBlue = 255;
			}
			if (outAlpha > 255)
			{
				outAlpha = 255;
			}
			// Alpha goes in bits 24–31, then red, green and blue.
			int argb = (outAlpha << 24) | (outRed << 16) | (outGreen << 8) | outBlue;
			pixels[k++] = argb;
			inputIndexOffset += bytesPerPixel;
		}
		// The saved totals let the next call in this row continue from the last pixel.
		lastRed = red;
		lastGreen = green;
		lastBlue = blue;
		lastAlpha = alpha;
	}

	/// <summary>
	/// Runs the same accumulation as EmitRun for count pixels but writes no output, so the totals
	/// stay in step with the input.
	/// </summary>
	protected override void EmitRowBytes(IList<byte> inputColor, int inputIndexOffset, int outputIndexOffset, int count)
	{
		int red = lastRed;
		int green = lastGreen;
		int blue = lastBlue;
		int alpha = lastAlpha;
		bool littleEndian = isLittleEndian;
		for (int i = 0; i < count; i++)
		{
			int deltaRed;
			int deltaGreen;
			int deltaBlue;
			int deltaAlpha;
			if (littleEndian)
			{
				deltaRed = (inputColor[inputIndexOffset + 1] << 8) | inputColor[inputIndexOffset];
				deltaGreen = (inputColor[inputIndexOffset + 3] << 8) | inputColor[inputIndexOffset + 2];
				deltaBlue = (inputColor[inputIndexOffset + 5] << 8) | inputColor[inputIndexOffset + 4];
				deltaAlpha = (inputColor[inputIndexOffset + 7] << 8) | inputColor[inputIndexOffset + 6];
			}
			else
			{
				deltaRed = (inputColor[inputIndexOffset] << 8) | inputColor[inputIndexOffset + 1];
				deltaGreen = (inputColor[inputIndexOffset + 2] << 8) | inputColor[inputIndexOffset + 3];
				deltaBlue = (inputColor[inputIndexOffset + 4] << 8) | inputColor[inputIndexOffset + 5];
				deltaAlpha = (inputColor[inputIndexOffset + 6] << 8) | inputColor[inputIndexOffset + 7];
			}
			red = (red + deltaRed) & 0xFFFF;
			green = (green + deltaGreen) & 0xFFFF;
			blue = (blue + deltaBlue) & 0xFFFF;
			alpha = (alpha + deltaAlpha) & 0xFFFF;
			inputIndexOffset += bytesPerPixel;
		}
		lastRed = red;
		lastGreen = green;
		lastBlue = blue;
		lastAlpha = alpha;
	}

	/// <summary>
	/// The deltas of each row start from zero.
	/// </summary>
	protected override void BeginRow()
	{
		lastAlpha = 0;
		lastRed = 0;
		lastGreen = 0;
		lastBlue = 0;
	}
}
