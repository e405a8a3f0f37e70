/*
 * Scales an image of packed 32-bit pixels in two passes, with fixed-point weights from two iUB
 * objects. Each source row is filtered horizontally once into a ring buffer of 4-byte pixels, and
 * each target row then blends the buffered rows of its vertical window. Alpha is filtered only
 * when source.d() returns false.
 */
using System;

internal sealed class ImageResampler
{
	public static void Resample(BitmapSource2 source, iUB horizontal, iUB vertical, BitmapSource2 target)
	{
		bool							hasAlpha				= !source.d();

		int								windowSize				= vertical.d();


		int								firstRow;
		int								rowCount;
		int								weightOffset;
		vertical.d(0, out firstRow, out rowCount, out weightOffset);

		int								nextSourceRow				= firstRow;

		// Buffer rows are padded to a multiple of 16 pixels: a width of 100 gives 115 & ~15 = 112.
		int								rowWidth				= horizontal.v() + 15 & ~15;

		// One slot for each row of vertical.d(), the window size, starting at the first row of
		// target row 0's window.
		var								buffer				= new RowBuffer(rowWidth, windowSize, firstRow);

		for (int targetRows = vertical.v(), row = 0; row < targetRows; row++)
		{
			short[]							weights				= vertical.d(row, out firstRow, out rowCount, out weightOffset);

			// Loads source rows up to the end of this window; nextSourceRow only grows, so rows
			// shared with earlier windows are not filtered again.
			for (; nextSourceRow < firstRow + rowCount; nextSourceRow++)
				ResampleHorizontal(hasAlpha, source.oag(), source.eU2iFd(0, nextSourceRow), horizontal, buffer.GetBuffer(), buffer.AdvanceRow());

			int								targetOffset				= target.eU2iFd(0, row);
			int[]							rowOffsets				= buffer.GetRowOffsets(out int bufferFirstRow);
			// For example, buffer rows 3 to 7 and a window starting at 5 give skip 2, so
			// offsets[0] is row 5.
			int								skip				= firstRow - bufferFirstRow;

			var offsets = new int[rowOffsets.Length - skip];
			Array.Copy(rowOffsets, skip, offsets, 0, offsets.Length);


			ResampleVertical(hasAlpha, weights, weightOffset, rowCount, buffer.GetBuffer(), offsets, horizontal.v(), target.oag(), targetOffset);
		}
	}

	private static void ResampleVertical(bool hasAlpha, short[] weights, int weightOffset, int weightCount, byte[] rows, int[] rowOffsets, int width, int[] target, int targetOffset)
	{
		for (int column = 0; column < width; column++)
		{
			int										pixelOffset				= column * 4;

			int[]									sums				= new int[4];

			for (int k = 0; k < weightCount; k++)
			{
				short								weight				= weights[weightOffset + k];
				sums[0] += weight * rows[rowOffsets[k] + pixelOffset];
				sums[1] += weight * rows[rowOffsets[k] + pixelOffset + 1];
				sums[2] += weight * rows[rowOffsets[k] + pixelOffset + 2];

				if (hasAlpha)
					sums[3] += weight * rows[rowOffsets[k] + pixelOffset + 3];
			}


			// Weights carry 14 fraction bits, so the shift brings the sums back to the byte range.
			sums[0] >>= 14;
			sums[1] >>= 14;
			sums[2] >>= 14;

			if (hasAlpha)
				sums[3] >>= 14;


			byte								blue				= Clamp(sums[0]);
			byte								green				= Clamp(sums[1]);
			byte								red				= Clamp(sums[2]);
			byte								alpha				= 255;

			if (hasAlpha)
			{
				alpha					= Clamp(sums[3]);

				// Alpha is raised to the largest color channel, so alpha 100 with red 120 becomes
				// 120 and no channel exceeds alpha.
				byte							maxColor				= Math.Max(blue, Math.Max(green, red));

				if (alpha < maxColor)
					alpha				= maxColor;
			}

			target[column + targetOffset]			= ColorMath.d(alpha, red, green, blue);
		}
	}

	private static void ResampleHorizontal(bool hasAlpha, int[] source, int sourceOffset, iUB weights, byte[] target, int targetOffset)
	{
		int									count				= weights.v();

		for (int i = 0; i < count; i++)
		{
			short[]								values				= weights.d(i, out int first, out int length, out int valueOffset);
			int								start				= sourceOffset + first;
			var sums = new int[4];

			for (int k = 0; k < length; k++)
			{
				short							weight				= values[valueOffset + k];
				// Source pixels hold blue in bits 0 to 7, green in 8 to 15, red in 16 to 23 and
				// alpha in 24 to 31.
				sums[0] += weight * (byte)source[start + k];
				sums[1] += weight * (byte)(source[start + k] >> 8);
				sums[2] += weight * (byte)(source[start + k] >> 16);

				if (hasAlpha)
					sums[3] += weight * (byte)(source[start + k] >> 24);
			}

			sums[0] >>= 14;
			sums[1] >>= 14;
			sums[2] >>= 14;

			if (hasAlpha)
				sums[3] >>= 14;


			target[targetOffset + i * 4]			= Clamp(sums[0]);
			target[targetOffset + i * 4 + 1]		= Clamp(sums[1]);
			target[targetOffset + i * 4 + 2]		= Clamp(sums[2]);

			if (hasAlpha)
				target[targetOffset + i * 4 + 3]		= Clamp(sums[3]);
		}
	}

	private static byte Clamp(int value)
	{
		// Casting to uint turns negatives into huge values, so one test accepts 0 to 255;
		// otherwise -3 gives 0 and 300 gives 255.
		return (uint)value < 256
			? (byte)value
			: value < 0
			? (byte)0
			: (byte)255;
	}

	private sealed class RowBuffer
	{
		private readonly int							stride;
		private readonly int							rowCount;
		private readonly int[]							offsets;
		private int										current;
		private int										nextRow;
		private readonly byte[]							buffer;

		public RowBuffer(int width, int rowCount, int firstRow)
		{
			stride				= width * 4;
			this.rowCount			= rowCount;
			current				= 0;
			nextRow				= firstRow;
			buffer				= new byte[stride * rowCount];
			offsets				= new int[this.rowCount];
		}

		public byte[] GetBuffer()
		{
			return buffer;
		}

		public int AdvanceRow()
		{
			int								offset				= current * stride;
			nextRow++;
			current++;

			if (current == rowCount)
				current				= 0;

			return offset;
		}

		public int[] GetRowOffsets(out int firstRow)
		{
			// Once the ring is full, current is the oldest slot: four slots, nextRow 10 and
			// current 2 give firstRow 6 and slots 2, 3, 0, 1.
			firstRow				= nextRow - rowCount;
			int								index				= current;

			for (int i = 0; i < rowCount; i++)
			{
				offsets[i]			= index * stride;
				index++;

				if (index == rowCount)
					index				= 0;
			}

			return offsets;
		}
	}
}
