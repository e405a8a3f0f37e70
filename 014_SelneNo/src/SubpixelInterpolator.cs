/*
 * Horizontally rescales each plane of a frame with an 8-tap filter when the header flag allows it,
 * and otherwise returns the input unchanged. A first pass sizes the output to the largest plane.
 * The second pass walks each output column in 14-bit fixed point and picks a filter phase from the
 * top six fraction bits. The row count is not rescaled.
 */
using System;

internal sealed class SubpixelInterpolator
{
	private readonly int[,] filterTaps;

	public Grid3D<int> Interpolate(Grid3D<int> source, EncodedBlock block, FrameHeader header)
	{
		if (!header.akln.pil.ciel)
		{
			return source;
		}

		int maxHeight = 0;

		int maxWidth = 0;

		for (int plane = 0; plane < block.buea.aebe; plane++)
		{
			int shiftX;
			int shiftY;
			if (plane > 0)
			{
				shiftX = block.buea.aebg;
				shiftY = block.buea.aebh;
			}
			else
			{
				shiftX = 0;
				shiftY = 0;
			}

			int targetWidth = BitMath.RoundedShiftRight(header.akln.pim, shiftX);
			int rows = BitMath.RoundedShiftRight(header.akln.pij, shiftY);
			maxHeight = System.Math.Max(maxHeight, rows);
			maxWidth = System.Math.Max(maxWidth, targetWidth);
		}

		Grid3D<int> result = new Grid3D<int>((int)block.buea.aebe, maxHeight, maxWidth, 1, false, false);

		for (int plane = 0; plane < block.buea.aebe; plane++)
		{
			int shiftX;
			int shiftY;
			if (plane > 0)
			{
				shiftX = block.buea.aebg;
				shiftY = block.buea.aebh;
			}
			else
			{
				shiftX = 0;
				shiftY = 0;
			}

			int sourceWidth = BitMath.RoundedShiftRight(header.akln.pik, shiftX);
			int targetWidth = BitMath.RoundedShiftRight(header.akln.pim, shiftX);
			int rows = BitMath.RoundedShiftRight(header.akln.pij, shiftY);
			// Step is sourceWidth/targetWidth in 1/16384 units, rounded: scaling 960 to 1920 gives
			// (15728640 + 960) / 1920 = 8192, which is 0.5, with stepError 0.
			int step = (((sourceWidth) << 14) + (targetWidth / 2)) / targetWidth;
			int stepError = (targetWidth * step - ((sourceWidth) << 14));
			// Start shifts by half the width difference, adds 128 (half of one 256-unit phase
			// step) and subtracts half the rounding error, then wraps to 14 bits.
			int start = ((0 - ((targetWidth - sourceWidth) << 13) + (targetWidth / 2)) / targetWidth + 128 - (stepError / 2));
			start = start & ((1 << ((8 + (14 - 8)))) - 1);
			int planeWidth = header.akng >> shiftX;
			int minIndex = 0;
			int maxIndex = planeWidth * 4 - 1;

			for (int row = 0; row < rows; row++)
			{
				for (int column = 0; column < targetWidth; column++)
				{
					int position = (-(1 << (8 + (14 - 8))) + start + (column * step));
					int sourceIndex = (position) >> (8 + (14 - 8));
					int phase = ((position) & ((1 << (8 + (14 - 8))) - 1)) >> 8;
					int sum = 0;

					for (int tap = 0; tap < 8; tap++)
					{
						// Taps reach sourceIndex-3 to sourceIndex+4 and are clamped to
						// 0..planeWidth*4-1, so edge columns reuse the border samples.
						int index = BitMath.Clamp(minIndex, maxIndex, (sourceIndex + (tap - 3)));
						int sample = source[plane, row, index];
						sum += sample * filterTaps[phase, tap];
					}

					// The sum is divided by 128 with rounding, then clamped to the block's bit
					// depth.
					result[plane, row, column] = BitMath.ClampToBitDepth(BitMath.RoundedShiftRight(sum, 7), block.buea.aebl());
				}
			}
		}

		return result;
	}
}
