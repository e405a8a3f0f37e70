/*
 * Wavelet helpers for JPEG 2000 tile decoding. The copy routines scatter contiguous or strided
 * source samples into an interleaved buffer. The lifting routines then run the reconstruction
 * steps of the reversible 5/3 transform on integer code-block data and of the 9/7 transform on
 * float rows four values wide. In both layouts one group of samples takes the indexes of one
 * parity and the other group the opposite parity, and the block's or band's parity value decides
 * which group starts at index 0. A copy must therefore fill the buffer, with the same parity,
 * before the matching lift runs.
 */
using System;
using System.Collections.Generic;

internal static class WaveletLifting
{
	/// <summary>
	/// The block's offset is passed as the high-side count, its length as the low-side count and
	/// its pass count as the parity. This matches the layout that CopyToBands and CopyFromBands
	/// build.
	/// </summary>
	public static void Lift53(Jpeg2000TileDecoder.CodeBlock block)
		{
			WaveletLifting.Lift53(block.GetData(), block.GetOffset(), (int)block.GetLength(), block.GetPassCount());
		}

	/// <summary>
	/// GetBand() counts the rows at the parity given by GetPrecision(), and GetLevel() counts the
	/// rows at the other parity.
	/// </summary>
	public static void Lift97(Jpeg2000TileDecoder.Subband band)
		{
			int first;
			int second;
			if (band.GetPrecision() == 0)
			{
				// With at most one row at an even index and none at an odd one, there is nothing
				// to lift, and the band is returned without even being scaled.
				if (band.GetLevel() <= 0 && band.GetBand() <= 1)
				{
					return;
				}
				first = 0;
				second = 1;
			}
			else
			{
				if (band.GetBand() <= 0 && band.GetLevel() <= 1)
				{
					return;
				}
				first = 1;
				second = 0;
			}
			// Both sides are scaled first, then four lifting passes alternate. The first and third
			// update the rows at the first parity from their neighbours; the second and fourth
			// update the other side. Each pass reads rows the previous pass changed, so the order
			// cannot be changed.
			WaveletLifting.ScaleBand(band.GetCoefficients(), first, band.GetBand(), 1.2301741f);
			WaveletLifting.ScaleBand(band.GetCoefficients(), second, band.GetLevel(), 1.6257324f);
			// The limit is the number of rows with a neighbour on both sides. With 3 rows at the
			// first parity and 2 at the other (precision 0), the limit is min(3, 2) = 2, and
			// LiftStep's tail handles the third row.
			WaveletLifting.LiftStep(band.GetCoefficients(), second, band.GetCoefficients(), first + 1, band.GetBand(), Math.Min(band.GetBand(), band.GetLevel() - first), -0.44350687f);
			WaveletLifting.LiftStep(band.GetCoefficients(), first, band.GetCoefficients(), second + 1, band.GetLevel(), Math.Min(band.GetLevel(), band.GetBand() - second), -0.8829111f);
			WaveletLifting.LiftStep(band.GetCoefficients(), second, band.GetCoefficients(), first + 1, band.GetBand(), Math.Min(band.GetBand(), band.GetLevel() - first), 0.052980117f);
			WaveletLifting.LiftStep(band.GetCoefficients(), first, band.GetCoefficients(), second + 1, band.GetLevel(), Math.Min(band.GetLevel(), band.GetBand() - second), 1.5861343f);
		}

		/// <summary>
		/// Index is incremented before use, so the loop reads frames[1] through frames[count - 1].
		/// The result is the largest Top - Left or Bottom - Right difference seen, or 0 when count
		/// is 1 or every difference is negative.
		/// </summary>
		public static int MaxBlockSize(FrameInfo4[] frames, uint count)
		{
			int max = 0;
			int index = 0;
			while ((count -= 1U) > 0U)
			{
				index++;
				FrameInfo4 frame = frames[index];
				int size = frame.GetTop() - frame.GetLeft();
				if (max < size)
				{
					max = size;
				}
				size = frame.GetBottom() - frame.GetRight();
				if (max < size)
				{
					max = size;
				}
			}
			return max;
		}

	/// <summary>
	/// Interleaves a contiguous run: the first GetLength() values go to every second slot from
	/// GetPassCount(), and the next GetOffset() values go to the slots of the other parity. For
	/// example, source a b c d e with length 3, offset 2 and pass count 0 gives data a d b e c.
	/// </summary>
	public static void CopyToBands(Jpeg2000TileDecoder.CodeBlock block, int[] source, int start)
		{
			uint remaining = block.GetLength();
			int target = block.GetPassCount();
			int position = start;
			int[] data = block.GetData();
			while (remaining-- > 0U)
			{
				data[target] = source[position++];
				target += 2;
			}
			position = start + (int)block.GetLength();
			target = 1 - block.GetPassCount();
			remaining = (uint)block.GetOffset();
			while (remaining-- > 0U)
			{
				data[target] = source[position++];
				target += 2;
			}
		}

	/// <summary>
	/// Same interleaving as the array overload, for list sources.
	/// </summary>
	public static void CopyToBands(Jpeg2000TileDecoder.CodeBlock block, IList<int> source, int start)
		{
			uint remaining = block.GetLength();
			int target = block.GetPassCount();
			int position = start;
			int[] data = block.GetData();
			while (remaining-- > 0U)
			{
				data[target] = source[position++];
				target += 2;
			}
			remaining = (uint)block.GetOffset();
			target = 1 - block.GetPassCount();
			position = start + (int)block.GetLength();
			while (remaining-- > 0U)
			{
				data[target] = source[position++];
				target += 2;
			}
		}

	/// <summary>
	/// Fills four-wide coefficient rows from a column layout, where element k of row r is read from
	/// start + offset + r + k * stride. The first pass fills GetBand() rows at the GetPrecision()
	/// parity. The second pass fills GetLevel() rows at the other parity and reads past the first
	/// group's GetBand() samples.
	/// </summary>
	public static void CopyToBandsFloat(Jpeg2000TileDecoder.Subband band, IList<float> source, int start, int stride, int limit)
		{
			int parity = band.GetPrecision();
			int rowCount = band.GetBand();
			int offset = 0;
			int count = source.Count;
			for (int i = 0; i < 2; i++)
			{
				int row;
				int index;
				int position;
				int index2;
				int position2;
				// If even the last row's fourth element, at position rowCount - 1 + 3 * stride, is
				// below limit, no per-element limit check is needed. In both paths, source indexes
				// at or past source.Count are skipped and that element keeps its old value.
				if (rowCount + 3 * stride < limit)
				{
					row = 0;
					while (row < rowCount)
					{
						float[] array = band.GetCoefficients()[parity + row * 2];
						position2 = row;
						index = start + position2 + offset;
						if (index < count)
						{
							array[0] = source[index];
						}
						position2 += stride;
						index = start + position2 + offset;
						if (index < count)
						{
							array[1] = source[index];
						}
						position2 += stride;
						index = start + position2 + offset;
						if (index < count)
						{
							array[2] = source[index];
						}
						position2 += stride;
						index = start + position2 + offset;
						if (index < count)
						{
							array[3] = source[index];
						}
						row++;
					}
				}
				else
				{
					// Elements whose position reaches limit are not read. With stride 10 and limit
					// 25, row 0 reads positions 0, 10 and 20 and leaves element 3 unchanged.
					// Element 0 is read without a limit check.
					row = 0;
					while (row < rowCount)
					{
						float[] array2 = band.GetCoefficients()[parity + row * 2];
						position = row;
						index2 = start + position + offset;
						if (index2 < count)
						{
							array2[0] = source[start + position + offset];
						}
						position += stride;
						if (position < limit)
						{
							index2 = start + position + offset;
							if (index2 < count)
							{
								array2[1] = source[index2];
							}
							position += stride;
							if (position < limit)
							{
								index2 = start + position + offset;
								if (index2 < count)
								{
									array2[2] = source[index2];
								}
								position += stride;
								if (position < limit)
								{
									index2 = start + position + offset;
									if (index2 < count)
									{
										array2[3] = source[index2];
									}
								}
							}
						}
						row++;
					}
				}
				// For the second pass, offset grows by GetBand() and limit shrinks by the same
				// amount, so positions stay relative to the start of the second group.
				parity = 1 - band.GetPrecision();
				offset += band.GetBand();
				limit -= band.GetBand();
				rowCount = band.GetLevel();
			}
		}

	/// <summary>
	/// Row-major counterpart of CopyToBandsFloat: element j of row i is read from start + i *
	/// stride + j for j below width. The second group starts GetBand() * stride further on, so with
	/// 2 first-group rows and stride 16 it starts at start + 32. Indexes at or past source.Count
	/// are skipped.
	/// </summary>
	public static void CopyFromBandsFloat(Jpeg2000TileDecoder.Subband band, IList<float> source, int start, int stride, int width)
		{
			int parity = band.GetPrecision();
			int count = source.Count;
			for (int i = 0; i < band.GetBand(); i++)
			{
				float[] array = band.GetCoefficients()[parity + i * 2];
				for (int j = 0; j < width; j++)
				{
					int index = start + i * stride + j;
					if (index < count)
					{
						array[j] = source[index];
					}
				}
			}
			int skip = band.GetBand() * stride;
			parity = 1 - band.GetPrecision();
			for (int k = 0; k < band.GetLevel(); k++)
			{
				float[] array2 = band.GetCoefficients()[parity + k * 2];
				for (int l = 0; l < width; l++)
				{
					int index = start + skip + k * stride + l;
					if (index < count)
					{
						array2[l] = source[index];
					}
				}
			}
		}

	/// <summary>
	/// Like CopyToBands, but reads the source with a stride, as when walking down a column. With
	/// start 2, length 3 and stride 8, the second run begins at index 26.
	/// </summary>
	public static void CopyFromBands(Jpeg2000TileDecoder.CodeBlock block, int[] source, int start, int stride)
		{
			int target = block.GetPassCount();
			int remaining = (int)block.GetLength();
			int position = start;
			int[] data = block.GetData();
			while (remaining-- > 0)
			{
				data[target] = source[position];
				target += 2;
				position += stride;
			}
			// The product is formed in long and then narrowed back to int.
			position = start + (int)((long)block.GetLength() * (long)stride);
			target = 1 - block.GetPassCount();
			remaining = block.GetOffset();
			while (remaining-- > 0)
			{
				data[target] = source[position];
				target += 2;
				position += stride;
			}
		}

	public static void CopyFromBands(Jpeg2000TileDecoder.CodeBlock block, IList<int> source, int start, int stride)
		{
			int target = block.GetPassCount();
			int remaining = (int)block.GetLength();
			int position = start;
			int[] data = block.GetData();
			while (remaining-- > 0)
			{
				data[target] = source[position];
				target += 2;
				position += stride;
			}
			position = start + (int)((long)block.GetLength() * (long)stride);
			remaining = block.GetOffset();
			target = 1 - block.GetPassCount();
			while (remaining-- > 0)
			{
				data[target] = source[position];
				target += 2;
				position += stride;
			}
		}

	/// <summary>
	/// lowCount values sit at the parity slots and highCount values at the others. Each branch
	/// first subtracts (left + right + 2) &gt;&gt; 2 of the neighbouring high values from every low
	/// value, then adds (left + right) &gt;&gt; 1 of the updated low neighbours to every high
	/// value. Because &gt;&gt; on int is arithmetic, -9 &gt;&gt; 2 gives -3, which is floor
	/// division.
	/// </summary>
	public static void Lift53(int[] data, int highCount, int lowCount, int parity)
		{
			if (parity == 0)
			{
				int i;
				int j;
				int k;
				int m;
				// A lone low sample or an empty block needs no change.
				if (highCount > 0 || lowCount > 1)
				{
					// Equal counts: at each end the missing neighbour is replaced by its mirror,
					// so data[0] uses data[1] twice and the last high value uses the last low
					// value twice.
					if (lowCount == highCount && highCount > 2)
					{
						data[0] -= data[1] + data[1] + 2 >> 2;
						for (i = 1; i < lowCount; i++)
						{
							data[i << 1] -= data[1 + (i - 1 << 1)] + data[1 + (i << 1)] + 2 >> 2;
						}
						data[1] += data[0] + data[2] >> 1;
						for (j = 1; j < highCount - 1; j++)
						{
							data[1 + (j << 1)] += data[j << 1] + data[j + 1 << 1] >> 1;
						}
						data[1 + (highCount - 1 << 1)] += data[highCount - 1 << 1] + data[lowCount - 1 << 1] >> 1;
						return;
					}
					// One more low value than high: the first and last low values use their only
					// high neighbour twice, and every high value has two low neighbours.
					if (highCount + 1 == lowCount)
					{
						data[0] -= data[1] + data[1] + 2 >> 2;
						for (i = 1; i < lowCount - 1; i++)
						{
							data[i << 1] -= data[1 + (i - 1 << 1)] + data[1 + (i << 1)] + 2 >> 2;
						}
						data[lowCount - 1 << 1] -= data[1 + (lowCount - 1 - 1 << 1)] + data[1 + (highCount - 1 << 1)] + 2 >> 2;
						data[1] += data[0] + data[2] >> 1;
						for (j = 1; j < highCount; j++)
						{
							data[1 + (j << 1)] += data[j << 1] + data[j + 1 << 1] >> 1;
						}
						return;
					}
					// General case: neighbour indexes are clamped into range, so index -1 maps to
					// the first value of the other side and an index past the end maps to its last
					// value.
					for (k = 0; k < lowCount; k++)
					{
						data[k << 1] -= ((k - 1 < 0) ? data[1] : ((k - 1 >= highCount) ? data[1 + (highCount - 1 << 1)] : data[1 + (k - 1 << 1)])) + ((k < 0) ? data[1] : ((k >= highCount) ? data[1 + (highCount - 1 << 1)] : data[1 + (k << 1)])) + 2 >> 2;
					}
					for (m = 0; m < highCount; m++)
					{
						data[1 + (m << 1)] += ((m < 0) ? data[0] : ((m >= lowCount) ? data[lowCount - 1 << 1] : data[m << 1])) + ((m + 1 < 0) ? data[0] : ((m + 1 >= lowCount) ? data[lowCount - 1 << 1] : data[m + 1 << 1])) >> 1;
					}
					return;
				}
			}
			else
			{
				if (lowCount > 0)
				{
					// Parity 1 with one more high value than low: high values start and end the
					// buffer, and data[0] and the last high value each take their only low
					// neighbour twice.
					if (highCount == lowCount + 1)
					{
						data[1] -= data[0] + data[2] + 2 >> 2;
						for (int n = 1; n < lowCount; n++)
						{
							data[1 + (n << 1)] -= data[n << 1] + data[n + 1 << 1] + 2 >> 2;
						}
						data[0] += data[1] + data[1] >> 1;
						for (int p = 1; p < highCount - 1; p++)
						{
							data[p << 1] += data[1 + (p << 1)] + data[1 + (p - 1 << 1)] >> 1;
						}
						data[highCount - 1 << 1] += data[1 + (lowCount - 1 << 1)] + data[1 + (lowCount - 1 << 1)] >> 1;
						return;
					}
					// Same clamping as the parity-0 general case, with the sides swapped.
					for (int q = 0; q < lowCount; q++)
					{
						data[1 + (q << 1)] -= ((q < 0) ? data[0] : ((q >= highCount) ? data[highCount - 1 << 1] : data[q << 1])) + ((q + 1 < 0) ? data[0] : ((q + 1 >= highCount) ? data[highCount - 1 << 1] : data[q + 1 << 1])) + 2 >> 2;
					}
					for (int r = 0; r < highCount; r++)
					{
						data[r << 1] += ((r < 0) ? data[1] : ((r >= lowCount) ? data[1 + (lowCount - 1 << 1)] : data[1 + (r << 1)])) + ((r - 1 < 0) ? data[1] : ((r - 1 >= lowCount) ? data[1 + (lowCount - 1 << 1)] : data[1 + (r - 1 << 1)])) >> 1;
					}
					return;
				}
				// A single high value with no low values is halved with rounding toward negative
				// infinity, so -3 becomes -2.
				if (lowCount == 0 && highCount == 1)
				{
					data[0] = data[0] >> 1;
				}
			}
		}

	/// <summary>
	/// Multiplies the four values of count rows at start, start + 2 and so on by factor, so only
	/// rows of one parity are touched.
	/// </summary>
	private static void ScaleBand(float[][] rows, int start, int count, float factor)
		{
			for (int i = 0; i < count; i++)
			{
				float[] array = rows[(i << 1) + start];
				array[0] *= factor;
				array[1] *= factor;
				array[2] *= factor;
				array[3] *= factor;
			}
		}

	/// <summary>
	/// For limit rows, adds factor * (upper + lower) to rows targetIndex - 1, targetIndex + 1 and
	/// so on. The upper neighbour is source[sourceIndex] and the lower is target[targetIndex], and
	/// after each row the lower neighbour becomes the next upper one. When Lift97 passes equal
	/// indexes (precision 0), row 0 receives twice row 1, mirroring the missing row above it.
	/// </summary>
	private static void LiftStep(float[][] source, int sourceIndex, float[][] target, int targetIndex, int count, int limit, float factor)
		{
			for (int i = 0; i < limit; i++)
			{
				float[] array = source[sourceIndex];
				float a0 = array[0];
				float a1 = array[1];
				float a2 = array[2];
				float a3 = array[3];
				array = target[-1 + targetIndex];
				float b0 = array[0];
				float b1 = array[1];
				float b2 = array[2];
				float b3 = array[3];
				float[] next = target[targetIndex];
				float c0 = next[0];
				float c1 = next[1];
				float c2 = next[2];
				float c3 = next[3];
				array[0] = b0 + (a0 + c0) * factor;
				array[1] = b1 + (a1 + c1) * factor;
				array[2] = b2 + (a2 + c2) * factor;
				array[3] = b3 + (a3 + c3) * factor;
				source = target;
				sourceIndex = targetIndex;
				targetIndex += 2;
			}
			// Rows from limit up to count have no lower neighbour, so each gets twice the factor
			// times the last neighbour read. These products are computed once. With 3 rows and
			// limit 2, only row 4 is changed, by 2 * factor * row 3.
			if (limit < count)
			{
				factor += factor;
				float[] last = source[sourceIndex];
				float d0 = last[0] * factor;
				float d1 = last[1] * factor;
				float d2 = last[2] * factor;
				float d3 = last[3] * factor;
				while (limit < count)
				{
					float[] row = target[-1 + targetIndex];
					row[0] += d0;
					row[1] += d1;
					row[2] += d2;
					row[3] += d3;
					targetIndex += 2;
					limit++;
				}
			}
		}
}
