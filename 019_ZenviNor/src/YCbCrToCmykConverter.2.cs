/*
 * Converts YCbCr pixels to four-byte output through an RGB step, both for interleaved rows and for
 * separate Y, Cb and Cr planes. The interleaved path computes RGB with floating-point formulas and
 * no clamping. The planar path uses the ColorLookupBase tables and clamp table, so its RGB stays
 * within 0..255. Both then derive cyan, magenta, yellow and black as in RGB to CMYK. They write
 * 255 * (1 - ink) * (1 - black) for each of the three inks and 255 * (1 - black) last.
 */
using System;
using ZenviNor;

internal sealed class YCbCrToCmykConverter : ColorLookupBase
{
	public YCbCrToCmykConverter()
	{
	}

	/// <summary>
	/// Converts width by height three-byte YCbCr pixels to four-byte output, each row read at the
	/// source offset plus the row times the source stride and written at the destination offset
	/// plus the row times the destination stride.
	/// </summary>
	protected override void ConvertYCbCrToCmyk(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		float black = 0f;
		for (int row = 0; row < height; row++)
		{
			int i = sourceOffset + bdda * row;
			int dst = destinationOffset + row * destinationStride;
			for (int column = 0; column < width; column++, i += 3)
			{
				short y = (short)source[i];
				short cb = (short)source[i + 1];
				short cr = (short)source[i + 2];
				// Cb and Cr are centred on 128, so Y 128 with Cb and Cr 128 gives red, green and
				// blue all 128.
				float red = (float)((double)y + 1.402 * (double)(cr - 128));
				float green = (float)((double)y - 0.34414 * (double)(cb - 128) - 0.71414 * (double)(cr - 128));
				float blue = (float)((double)y + 1.772 * (double)(cb - 128));
				float cyan = 1f - red / 255f;
				float magenta = 1f - green / 255f;
				float yellow = 1f - blue / 255f;
				// Including 1 keeps black at most 1 even when all three RGB values fall below 0.
				black = Math.Min(Math.Min(Math.Min(1f, cyan), magenta), yellow);
				// Near black, the rescaling would divide by almost zero, so the inks are set to
				// zero and all four bytes come out near 0.
				bool isBlack = Math.Abs(black - 1f) < 0.001;
				if (isBlack)
				{
					float zero = 0f;
					yellow = (zero = zero);
					magenta = zero;
					cyan = zero;
				}
				else
				{
					cyan = (cyan - black) / (1f - black);
					magenta = (magenta - black) / (1f - black);
					yellow = (yellow - black) / (1f - black);
				}
				// Outside the near-black case, (1 - rescaled ink) * (1 - black) equals 1 minus the
				// original ink. The first three bytes therefore come back to red, green and blue
				// clamped to 0..255, each near 128 in the example above.
				destination[dst++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - cyan) * (1f - black)));
				destination[dst++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - magenta) * (1f - black)));
				destination[dst++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - yellow) * (1f - black)));
				destination[dst++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - black)));
			}
		}
	}

	protected override void ConvertPlanarYCbCrToCmyk(Rectangle area, byte[][] planes, int planeOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
	{
		float black = 0f;
		int dst = 0;
		// rowPadding is the gap from the end of the area in one row to its start in the next,
		// added after each row's area.Width pixels.
		int rowPadding = planeStride - area.Width;
		// index starts at the area's top-left pixel, and all three planes are indexed alike.
		int index = planeOffset + area.Left + area.Top * planeStride;
		int clampOffset = ColorLookupTables.chqe();
		byte[] clampTable = ColorLookupTables.chqg();
		byte[] yPlane = planes[0];
		byte[] cbPlane = planes[1];
		byte[] crPlane = planes[2];
		// Rows follow area.Height, and columns run from area.Left to area.Right - 1.
		for (int row = 0; row < area.Height; row++)
		{
			dst = destinationOffset + row * destinationStride;
			int x = area.Left;
			while (x < area.Right)
			{
				byte y = yPlane[index];
				byte cb = cbPlane[index];
				byte cr = crPlane[index];
				int baseIndex = clampOffset + (int)y;
				// Here RGB comes from the lookup tables through the clamp table, with the green
				// sum shifted right by 16 before indexing.
				byte red = clampTable[baseIndex + ColorLookupBase.bkmf[(int)cr]];
				byte green = clampTable[baseIndex + (ColorLookupBase.bkmd[(int)cb] + ColorLookupBase.bkme[(int)cr] >> 16)];
				byte blue = clampTable[baseIndex + ColorLookupBase.bkmc[(int)cb]];
				float cyan = 1f - (float)red / 255f;
				float magenta = 1f - (float)green / 255f;
				float yellow = 1f - (float)blue / 255f;
				black = Math.Min(Math.Min(Math.Min(1f, cyan), magenta), yellow);
				bool isBlack = Math.Abs(black - 1f) < 0.001;
				if (isBlack)
				{
					float zero = 0f;
					yellow = (zero = zero);
					magenta = zero;
					cyan = zero;
				}
				else
				{
					cyan = (cyan - black) / (1f - black);
					magenta = (magenta - black) / (1f - black);
					yellow = (yellow - black) / (1f - black);
				}
				destination[dst++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - cyan) * (1f - black)));
				destination[dst++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - magenta) * (1f - black)));
				destination[dst++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - yellow) * (1f - black)));
				destination[dst++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - black)));
				index++;
				x++;
			}
			index += rowPadding;
		}
	}
}
