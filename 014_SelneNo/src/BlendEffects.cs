/*
 * Composites a source image onto a backdrop in two forms. The Bitmap methods copy each row of
 * source and backdrop through ReadRow into groups of four ints, blend into the backdrop's row
 * copy, and write that copy to the result with WriteRow. The row methods work on packed 32-bit
 * pixels (alpha in bits 24 to 31, then red, green, blue) held in arrays with a start index and a
 * per-row skip. Outside the color matrix and lookup methods, the blend arithmetic divides by 255
 * with rounding: it multiplies by 65793, adds 8388608 and takes the top byte with the unsigned
 * ShiftRight helpers. The serialized mode and k1 to k4 fields feed GetModeCode, GetMatrixWeights
 * and the two color matrix methods, and lookupTable feeds LookupRow; none of the methods change
 * these fields.
 */
using System.Drawing;

[Configuration(FormatKind.Standard)]
internal sealed class BlendEffects
{
	
	/// <summary>
	/// Returned as is by GetModeCode; only the value 6 makes GetMatrixWeights return the k1 to k4
	/// coefficients.
	/// </summary>
	[Serialized]
	private int mode;

	
	/// <summary>
	/// Product coefficient of the color matrix methods: ApplyColorMatrix divides it by 255 before
	/// multiplying source by backdrop, while ColorMatrixRow uses it unscaled.
	/// </summary>
	[Serialized]
	private float k1;

	
	/// <summary>
	/// Coefficient applied to the source value in both color matrix methods.
	/// </summary>
	[Serialized]
	private float k2;

	
	/// <summary>
	/// Coefficient applied to the backdrop value in both color matrix methods.
	/// </summary>
	[Serialized]
	private float k3;

	
	/// <summary>
	/// Constant term of the color matrix methods; ApplyColorMatrix multiplies it by 255 and adds
	/// 0.5 for rounding, while ColorMatrixRow adds it unscaled.
	/// </summary>
	[Serialized]
	private float k4;

	
	/// <summary>
	/// LookupRow indexes it by source channel times 256 plus backdrop channel, so it needs 65536
	/// entries to cover every pair of 8-bit values.
	/// </summary>
	[Serialized]
	internal byte[] lookupTable;

	
	public BlendEffects()
	{
	}

	
	/// <summary>
	/// For each row of result, copies the matching rows of source and backdrop, blends every
	/// four-int group into the backdrop copy and writes that copy to result. Source and backdrop
	/// must be at least as wide and tall as result, because GetPixel is called with result's
	/// coordinates. The backdrop bitmap itself is left unchanged.
	/// </summary>
	public void XorBlend(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int y = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		// x * 65793 + 8388608 shifted right by 24 gives x / 255 rounded for x up to 255 * 255: for
		// 128 * 255 = 32640 the sum is 2155872128, whose top byte is 128.
		int multiplier = 65793;
		// Half of 2^24, so the shift right by 24 rounds to nearest instead of truncating.
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			{
				// The three increments inside the body plus the loop's own increment step i by 4,
				// so each iteration handles one pixel's group of four ints.
				for (i = 0; i < width * 4; i++)
				{
					// Both weights come from the int at offset 3 of the group in each row copy.
					int backdropRest = 255 - backdropRow[i + 3];
					int sourceRest = 255 - sourceRow[i + 3];
					// First three ints: round((s * (255 - backdrop offset-3 int) + b * (255 -
					// source offset-3 int) + s * b) / 255), where s and b are the source and
					// backdrop ints at the same position.
					int first = BlendEffects.ShiftRight((sourceRow[i] * backdropRest + backdropRow[i] * sourceRest + sourceRow[i] * backdropRow[i]) * multiplier + rounding, 24);
					i++;
					int second = BlendEffects.ShiftRight((sourceRow[i] * backdropRest + backdropRow[i] * sourceRest + sourceRow[i] * backdropRow[i]) * multiplier + rounding, 24);
					i++;
					int third = BlendEffects.ShiftRight((sourceRow[i] * backdropRest + backdropRow[i] * sourceRest + sourceRow[i] * backdropRow[i]) * multiplier + rounding, 24);
					i++;
					// The fourth int uses the union form s + b - round(s * b / 255): for 128 and
					// 128 that is 256 - 64 = 192.
					int fourth = sourceRow[i] + backdropRow[i] - BlendEffects.ShiftRight(backdropRow[i] * sourceRow[i] * multiplier + rounding, 24);
					backdropRow[i - 3] = first;
					backdropRow[i - 2] = second;
					backdropRow[i - 1] = third;
					backdropRow[i] = fourth;
				}
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Packed-pixel version of the same blend. Each of height rows handles width pixels, and then
	/// every index jumps by its skip, the element count between the end of one row and the start of
	/// the next; a 10-pixel span in a 16-pixel-wide buffer uses a skip of 6. The index parameters
	/// are passed by value, so the caller's variables do not move.
	/// </summary>
	public void XorBlendRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				// ShiftRight is unsigned, so the alpha byte comes out as 0 to 255 even when the
				// pixel's top bit makes the int negative.
				int sourceAlpha = BlendEffects.ShiftRight(sourcePixel, 24);
				int backdropAlpha = BlendEffects.ShiftRight(backdropPixel, 24);
				int sourceRed = sourcePixel >> 16 & 255;
				int backdropRed = backdropPixel >> 16 & 255;
				int sourceGreen = sourcePixel >> 8 & 255;
				int backdropGreen = backdropPixel >> 8 & 255;
				int sourceBlue = sourcePixel & 255;
				int backdropBlue = backdropPixel & 255;
				int backdropRest = 255 - backdropAlpha;
				int sourceRest = 255 - sourceAlpha;
				// Masking a rounded sum with 0xFF000000 keeps only its top byte, the quotient, and
				// shifting that right by 8 or 16 drops it straight into the red or green position.
				// Blue is shifted by 24 into the low byte, and the alpha union sa + ba - round(sa
				// * ba / 255) is shifted left by 24.
				result[resultIndex++] = (BlendEffects.ShiftRight((sourceRed * backdropRest + backdropRed * sourceRest + sourceRed * backdropRed) * multiplier + rounding & 4278190080L, 8) | BlendEffects.ShiftRight((sourceGreen * backdropRest + backdropGreen * sourceRest + sourceGreen * backdropGreen) * multiplier + rounding & 4278190080L, 16) | BlendEffects.ShiftRight((sourceBlue * backdropRest + backdropBlue * sourceRest + sourceBlue * backdropBlue) * multiplier + rounding, 24) | sourceAlpha + backdropAlpha - BlendEffects.ShiftRight(sourceAlpha * backdropAlpha * multiplier + rounding, 24) << 24);
			}
			// The skips are added after each row, so the first row starts exactly at the given
			// indices.
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// Same row-copy pattern as XorBlend, but all four ints of every group get s + b - round(s * b
	/// / 255); for s = 200 and b = 100 that is 300 - 78 = 222.
	/// </summary>
	public void ExclusionBlend(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int sourceValue = 0;
		int backdropValue = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int y = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		int multiplier = 65793;
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			{
				for (i = 0; i < width * 4; i++)
				{
					sourceValue = sourceRow[i];
					backdropValue = backdropRow[i];
					backdropRow[i] = sourceValue + backdropValue - BlendEffects.ShiftRight(backdropValue * sourceValue * multiplier + rounding, 24);
					i++;
					sourceValue = sourceRow[i];
					backdropValue = backdropRow[i];
					backdropRow[i] = sourceValue + backdropValue - BlendEffects.ShiftRight(backdropValue * sourceValue * multiplier + rounding, 24);
					i++;
					sourceValue = sourceRow[i];
					backdropValue = backdropRow[i];
					backdropRow[i] = sourceValue + backdropValue - BlendEffects.ShiftRight(backdropValue * sourceValue * multiplier + rounding, 24);
					i++;
					sourceValue = sourceRow[i];
					backdropValue = backdropRow[i];
					backdropRow[i] = sourceValue + backdropValue - BlendEffects.ShiftRight(backdropValue * sourceValue * multiplier + rounding, 24);
				}
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Each packed channel, alpha included, becomes s + b - round(s * b / 255). A channel is
	/// therefore 255 whenever either input is 255, and equals the other input when one input is 0.
	/// </summary>
	public void ScreenBlendRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				int sourceAlpha = BlendEffects.ShiftRight(sourcePixel, 24);
				int backdropAlpha = BlendEffects.ShiftRight(backdropPixel, 24);
				int sourceRed = sourcePixel >> 16 & 255;
				int backdropRed = backdropPixel >> 16 & 255;
				int sourceGreen = sourcePixel >> 8 & 255;
				int backdropGreen = backdropPixel >> 8 & 255;
				int sourceBlue = sourcePixel & 255;
				int backdropBlue = backdropPixel & 255;
				// Addition and subtraction bind tighter than the shifts, so each channel is
				// computed in full before it is moved into place and combined with |.
				result[resultIndex++] = (sourceRed + backdropRed - BlendEffects.ShiftRight(sourceRed * backdropRed * multiplier + rounding, 24) << 16 | sourceGreen + backdropGreen - BlendEffects.ShiftRight(sourceGreen * backdropGreen * multiplier + rounding, 24) << 8 | sourceBlue + backdropBlue - BlendEffects.ShiftRight(sourceBlue * backdropBlue * multiplier + rounding, 24) | sourceAlpha + backdropAlpha - BlendEffects.ShiftRight(sourceAlpha * backdropAlpha * multiplier + rounding, 24) << 24);
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// For the first three ints of every group, compares b + round(s * (255 - wb) / 255) with s +
	/// round(b * (255 - ws) / 255) and keeps the smaller, where wb and ws are the offset-3 ints of
	/// backdrop and source. The fourth int gets the union form used in XorBlend.
	/// </summary>
	public void DarkenBlend(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int first = 0;
		int second = 0;
		int y = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		int multiplier = 65793;
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			for (i = 0; i < width * 4; i++)
			{
				int backdropRest = 255 - backdropRow[i + 3];
				int sourceRest = 255 - sourceRow[i + 3];
				// When both offset-3 ints are 255 the scaled terms vanish and this reduces to
				// min(s, b): s = 200 and b = 100 give 100.
				first = BlendEffects.ShiftRight(backdropRest * sourceRow[i] * multiplier + rounding, 24) + backdropRow[i];
				second = BlendEffects.ShiftRight(sourceRest * backdropRow[i] * multiplier + rounding, 24) + sourceRow[i];
				if (first > second)
				{
					backdropRow[i] = second;
				}
				else
				{
					backdropRow[i] = first;
				}
				i++;
				first = BlendEffects.ShiftRight(backdropRest * sourceRow[i] * multiplier + rounding, 24) + backdropRow[i];
				second = BlendEffects.ShiftRight(sourceRest * backdropRow[i] * multiplier + rounding, 24) + sourceRow[i];
				if (first > second)
				{
					backdropRow[i] = second;
				}
				else
				{
					backdropRow[i] = first;
				}
				i++;
				first = BlendEffects.ShiftRight(backdropRest * sourceRow[i] * multiplier + rounding, 24) + backdropRow[i];
				second = BlendEffects.ShiftRight(sourceRest * backdropRow[i] * multiplier + rounding, 24) + sourceRow[i];
				if (first > second)
				{
					backdropRow[i] = second;
				}
				else
				{
					backdropRow[i] = first;
				}
				i++;
				backdropRow[i] = sourceRow[i] + backdropRow[i] - BlendEffects.ShiftRight(backdropRow[i] * sourceRow[i] * multiplier + rounding, 24);
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Packed form of DarkenBlend using the real alpha bytes. Alpha becomes sa + ba - round(sa * ba
	/// / 255), and each color keeps the smaller of b + round(s * (255 - ba) / 255) and s + round(b
	/// * (255 - sa) / 255).
	/// </summary>
	public void DarkenBlendRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				int sourceValue = BlendEffects.ShiftRight(sourcePixel, 24);
				int backdropValue = BlendEffects.ShiftRight(backdropPixel, 24);
				// Both weights are multiplied by 65793 once per pixel and reused for all three
				// colors. Any product with a channel value stays below 2^32, so the unsigned shift
				// reads the quotient correctly.
				int backdropWeight = (255 - backdropValue) * multiplier;
				int sourceWeight = (255 - sourceValue) * multiplier;
				// sourceValue and backdropValue hold the alphas here and are then reused for each
				// color channel below.
				int alpha = sourceValue + backdropValue - BlendEffects.ShiftRight(sourceValue * backdropValue * multiplier + rounding, 24);
				sourceValue = (sourcePixel >> 16 & 255);
				backdropValue = (backdropPixel >> 16 & 255);
				int red = BlendEffects.ShiftRight(backdropWeight * sourceValue + rounding, 24) + backdropValue;
				int other = BlendEffects.ShiftRight(sourceWeight * backdropValue + rounding, 24) + sourceValue;
				if (red > other)
				{
					red = other;
				}
				sourceValue = (sourcePixel >> 8 & 255);
				backdropValue = (backdropPixel >> 8 & 255);
				int green = BlendEffects.ShiftRight(backdropWeight * sourceValue + rounding, 24) + backdropValue;
				other = BlendEffects.ShiftRight(sourceWeight * backdropValue + rounding, 24) + sourceValue;
				if (green > other)
				{
					green = other;
				}
				sourceValue = (sourcePixel & 255);
				backdropValue = (backdropPixel & 255);
				int blue = BlendEffects.ShiftRight(backdropWeight * sourceValue + rounding, 24) + backdropValue;
				other = BlendEffects.ShiftRight(sourceWeight * backdropValue + rounding, 24) + sourceValue;
				if (blue > other)
				{
					blue = other;
				}
				// Masking keeps each channel to 8 bits so an out-of-range sum cannot spill into
				// the neighbouring byte; 300 would become 44.
				alpha &= 255;
				red &= 255;
				green &= 255;
				blue &= 255;
				result[resultIndex++] = (alpha << 24 | red << 16 | green << 8 | blue);
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// Same as DarkenBlend, except that the larger of the two candidates is kept for the first
	/// three ints of each group.
	/// </summary>
	public void LightenBlend(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int first = 0;
		int second = 0;
		int y = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		int multiplier = 65793;
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			for (i = 0; i < width * 4; i++)
			{
				int backdropRest = 255 - backdropRow[i + 3];
				int sourceRest = 255 - sourceRow[i + 3];
				first = BlendEffects.ShiftRight(backdropRest * sourceRow[i] * multiplier + rounding, 24) + backdropRow[i];
				second = BlendEffects.ShiftRight(sourceRest * backdropRow[i] * multiplier + rounding, 24) + sourceRow[i];
				if (first > second)
				{
					backdropRow[i] = first;
				}
				else
				{
					backdropRow[i] = second;
				}
				i++;
				first = BlendEffects.ShiftRight(backdropRest * sourceRow[i] * multiplier + rounding, 24) + backdropRow[i];
				second = BlendEffects.ShiftRight(sourceRest * backdropRow[i] * multiplier + rounding, 24) + sourceRow[i];
				if (first > second)
				{
					backdropRow[i] = first;
				}
				else
				{
					backdropRow[i] = second;
				}
				i++;
				first = BlendEffects.ShiftRight(backdropRest * sourceRow[i] * multiplier + rounding, 24) + backdropRow[i];
				second = BlendEffects.ShiftRight(sourceRest * backdropRow[i] * multiplier + rounding, 24) + sourceRow[i];
				if (first > second)
				{
					backdropRow[i] = first;
				}
				else
				{
					backdropRow[i] = second;
				}
				i++;
				backdropRow[i] = sourceRow[i] + backdropRow[i] - BlendEffects.ShiftRight(backdropRow[i] * sourceRow[i] * multiplier + rounding, 24);
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Same as DarkenBlendRow, but keeps the larger candidate for each color; with sa = ba = 255
	/// each color becomes max(s, b).
	/// </summary>
	public void LightenBlendRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				int sourceValue = BlendEffects.ShiftRight(sourcePixel, 24);
				int backdropValue = BlendEffects.ShiftRight(backdropPixel, 24);
				int backdropWeight = (255 - backdropValue) * multiplier;
				int sourceWeight = (255 - sourceValue) * multiplier;
				int alpha = sourceValue + backdropValue - BlendEffects.ShiftRight(sourceValue * backdropValue * multiplier + rounding, 24);
				sourceValue = (sourcePixel >> 16 & 255);
				backdropValue = (backdropPixel >> 16 & 255);
				int red = BlendEffects.ShiftRight(backdropWeight * sourceValue + rounding, 24) + backdropValue;
				int other = BlendEffects.ShiftRight(sourceWeight * backdropValue + rounding, 24) + sourceValue;
				if (red < other)
				{
					red = other;
				}
				sourceValue = (sourcePixel >> 8 & 255);
				backdropValue = (backdropPixel >> 8 & 255);
				int green = BlendEffects.ShiftRight(backdropWeight * sourceValue + rounding, 24) + backdropValue;
				other = BlendEffects.ShiftRight(sourceWeight * backdropValue + rounding, 24) + sourceValue;
				if (green < other)
				{
					green = other;
				}
				sourceValue = (sourcePixel & 255);
				backdropValue = (backdropPixel & 255);
				int blue = BlendEffects.ShiftRight(backdropWeight * sourceValue + rounding, 24) + backdropValue;
				other = BlendEffects.ShiftRight(sourceWeight * backdropValue + rounding, 24) + sourceValue;
				if (blue < other)
				{
					blue = other;
				}
				alpha &= 255;
				red &= 255;
				green &= 255;
				blue &= 255;
				result[resultIndex++] = (alpha << 24 | red << 16 | green << 8 | blue);
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	public int GetModeCode()
	{
		return this.mode;
	}

	
	/// <summary>
	/// Returns a new array k1, k2, k3, k4 only when mode is 6, and null for any other mode.
	/// Changing the returned array does not affect the fields.
	/// </summary>
	public float[] GetMatrixWeights()
	{
		if (this.mode != 6)
		{
			return null;
		}
		return new float[]
		{
			this.k1,
			this.k2,
			this.k3,
			this.k4
		};
	}

	
	/// <summary>
	/// Reinterprets the int as uint before shifting, so zeros shift in from the top. The sum 255 *
	/// 255 * 65793 + 8388608 = 4286578433 exceeds int.MaxValue and wraps negative, yet this still
	/// returns 255 for a shift of 24.
	/// </summary>
	private static int ShiftRight(int value, int count)
	{
		return unchecked((int)((uint)value >> count));
	}

	
	/// <summary>
	/// Keeps only the low 32 bits of the long. The row methods pass sums masked with 0xFF000000,
	/// and a shift of 0 simply narrows such a value back to an int.
	/// </summary>
	private static int ShiftRight(long value, int count)
	{
		return unchecked((int)((uint)value >> count));
	}

	
	/// <summary>
	/// Returns width pixels starting at (x, y) as ints in A, R, G, B order, four per pixel;
	/// GetPixel throws if any pixel lies outside the bitmap.
	/// </summary>
	private int[] ReadRow(Bitmap bitmap, int x, int y, int width)
	{
		int[] row = new int[width * 4];
		for (int i = 0; i < width * 4; i += 4)
		{
			Color pixel = bitmap.GetPixel(x + i / 4, y);
			row[i] = (int)pixel.A;
			row[i + 1] = (int)pixel.R;
			row[i + 2] = (int)pixel.G;
			row[i + 3] = (int)pixel.B;
		}
		return row;
	}

	
	/// <summary>
	/// Inverse of ReadRow: each group of four is passed to Color.FromArgb as alpha, red, green,
	/// blue and written with SetPixel. row must hold width * 4 ints, each from 0 to 255, or
	/// FromArgb throws.
	/// </summary>
	private void WriteRow(ref Bitmap bitmap, int x, int y, int width, int[] row)
	{
		for (int i = 0; i < width * 4; i += 4)
		{
			Color color = Color.FromArgb(row[i], row[i + 1], row[i + 2], row[i + 3]);
			bitmap.SetPixel(x + i / 4, y, color);
		}
	}

	
	/// <summary>
	/// For every int of a group computes s + round(b * (255 - w) / 255), where w is the source's
	/// offset-3 int read at the start of the group. With s = 100, b = 200 and w = 128 the result is
	/// 100 + 100 = 200.
	/// </summary>
	public void AddBlend(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int weight = 0;
		int y = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		int multiplier = 65793;
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			{
				for (i = 0; i < width * 4; i++)
				{
					// The weight is set once per group and reused for all four ints, including the
					// int it was read from.
					weight = (255 - sourceRow[i + 3]) * multiplier;
					backdropRow[i] = sourceRow[i] + BlendEffects.ShiftRight(backdropRow[i] * weight + rounding, 24);
					i++;
					backdropRow[i] = sourceRow[i] + BlendEffects.ShiftRight(backdropRow[i] * weight + rounding, 24);
					i++;
					backdropRow[i] = sourceRow[i] + BlendEffects.ShiftRight(backdropRow[i] * weight + rounding, 24);
					i++;
					backdropRow[i] = sourceRow[i] + BlendEffects.ShiftRight(backdropRow[i] * weight + rounding, 24);
				}
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Applies the AddBlend formula to only the first three ints of each group; the fourth keeps
	/// the backdrop's value. i and j start at 0 and always move together, and the final step of 2
	/// passes over the fourth int to land on the next group.
	/// </summary>
	public void AddBlendLoop(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int j = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int weight = 0;
		int y = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		int multiplier = 65793;
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			{
				i = 0;
				j = 0;
				int end = width * 4;
				while (i < end)
				{
					weight = (255 - sourceRow[i + 3]) * multiplier;
					backdropRow[j] = sourceRow[i] + BlendEffects.ShiftRight(backdropRow[j] * weight + rounding, 24);
					i++;
					j++;
					backdropRow[j] = sourceRow[i] + BlendEffects.ShiftRight(backdropRow[j] * weight + rounding, 24);
					i++;
					j++;
					backdropRow[j] = sourceRow[i] + BlendEffects.ShiftRight(backdropRow[j] * weight + rounding, 24);
					i += 2;
					j += 2;
				}
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Packed source-over: each channel, alpha included, is s + round(b * (255 - sa) / 255). sa =
	/// 255 gives the source pixel, and sa = 0 adds the source and backdrop channels.
	/// </summary>
	public void OverBlendRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				int sourceRest = (255 - BlendEffects.ShiftRight(sourcePixel, 24)) * multiplier;
				// sourcePixel & 0xFF000000L is evaluated as a long, so the alpha byte sits in bits
				// 24 to 31 as a positive value. The masked backdrop term is already in the same
				// position, so the two add directly.
				long alpha = (sourcePixel & 4278190080L) + (BlendEffects.ShiftRight(backdropPixel, 24) * sourceRest + rounding & 4278190080L);
				long red = (long)(sourcePixel & 16711680) + BlendEffects.ShiftRight((backdropPixel >> 16 & 255) * sourceRest + rounding & 4278190080L, 8);
				long green = (long)(sourcePixel & 65280) + BlendEffects.ShiftRight((backdropPixel >> 8 & 255) * sourceRest + rounding & 4278190080L, 16);
				long blue = (long)(sourcePixel & 255) + BlendEffects.ShiftRight((backdropPixel & 255) * sourceRest + rounding, 24);
				// The channel sums are joined with |, so each must stay within 0 to 255 or its
				// carry reaches the next byte; ShiftRight with 0 only narrows each long to an int.
				result[resultIndex++] = (BlendEffects.ShiftRight(alpha, 0) | BlendEffects.ShiftRight(red, 0) | BlendEffects.ShiftRight(green, 0) | BlendEffects.ShiftRight(blue, 0));
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// Computes only the color part of OverBlendRow: red, green and blue become s + round(b * (255
	/// - sa) / 255). No alpha term is added, so the top byte is 0 unless the red sum carries into
	/// it.
	/// </summary>
	public void SubtractBlendRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				int sourceRest = (255 - BlendEffects.ShiftRight(sourcePixel, 24)) * multiplier;
				result[resultIndex++] = ((sourcePixel & 16711680) + BlendEffects.ShiftRight((backdropPixel >> 16 & 255) * sourceRest + rounding & 4278190080L, 8) | (sourcePixel & 65280) + BlendEffects.ShiftRight((backdropPixel >> 8 & 255) * sourceRest + rounding & 4278190080L, 16) | (sourcePixel & 255) + BlendEffects.ShiftRight((backdropPixel & 255) * sourceRest + rounding, 24));
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// Colors interpolate by source alpha as round((s * sa + b * (255 - sa)) / 255), and alpha
	/// becomes sa + round(ba * (255 - sa) / 255). sa = 255 yields the source colors with alpha 255.
	/// </summary>
	public void MultiplyAlphaRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				// The two weights add up to 255 * 65793, so each color's weighted sum plus
				// rounding stays below 2^32 and the unsigned shift reads it correctly.
				int sourceWeight = BlendEffects.ShiftRight(sourcePixel, 24) * multiplier;
				int backdropWeight = (255 - BlendEffects.ShiftRight(sourcePixel, 24)) * multiplier;
				result[resultIndex++] = (BlendEffects.ShiftRight((sourcePixel & 4278190080L) + BlendEffects.ShiftRight(backdropPixel, 24) * backdropWeight + rounding & 4278190080L, 0) | BlendEffects.ShiftRight((sourcePixel >> 16 & 255) * sourceWeight + (backdropPixel >> 16 & 255) * backdropWeight + rounding & 4278190080L, 8) | BlendEffects.ShiftRight((sourcePixel >> 8 & 255) * sourceWeight + (backdropPixel >> 8 & 255) * backdropWeight + rounding & 4278190080L, 16) | BlendEffects.ShiftRight((sourcePixel & 255) * sourceWeight + (backdropPixel & 255) * backdropWeight + rounding, 24));
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// Scales every int of the source group by the backdrop's offset-3 int over 255 and stores the
	/// result in the backdrop copy. With s = 200 and a backdrop int of 128 the result is 100.
	/// </summary>
	public void MaskAlpha(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int weight = 0;
		int y = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		int multiplier = 65793;
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			{
				for (i = 0; i < width * 4; i++)
				{
					weight = backdropRow[i + 3] * multiplier;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * weight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * weight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * weight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * weight + rounding, 24);
				}
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Packed form: all four source channels, alpha included, are scaled by ba / 255 with rounding,
	/// and the backdrop colors are not used. ba = 0 gives a zero pixel, and ba = 255 gives the
	/// source pixel.
	/// </summary>
	public void MaskRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				// The backdrop index is advanced inside this expression, so it still moves once
				// per pixel.
				int weight = BlendEffects.ShiftRight(backdrop[backdropIndex++], 24) * multiplier;
				int sourcePixel = source[sourceIndex++];
				result[resultIndex++] = (BlendEffects.ShiftRight(BlendEffects.ShiftRight(sourcePixel, 24) * weight + rounding & 4278190080L, 0) | BlendEffects.ShiftRight((sourcePixel >> 16 & 255) * weight + rounding & 4278190080L, 8) | BlendEffects.ShiftRight((sourcePixel >> 8 & 255) * weight + rounding & 4278190080L, 16) | BlendEffects.ShiftRight((sourcePixel & 255) * weight + rounding, 24));
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// Like MaskAlpha but with the weight 255 - w, where w is the backdrop's offset-3 int, so w =
	/// 255 zeroes the group and w = 0 copies the source.
	/// </summary>
	public void InvertMaskAlpha(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int weight = 0;
		int y = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		int multiplier = 65793;
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			{
				for (i = 0; i < width * 4; i++)
				{
					weight = (255 - backdropRow[i + 3]) * multiplier;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * weight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * weight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * weight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * weight + rounding, 24);
				}
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Like MaskRow but scales the source by (255 - ba) / 255, so the source survives where the
	/// backdrop alpha is 0 and vanishes where it is 255.
	/// </summary>
	public void InvertMaskRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int weight = (255 - BlendEffects.ShiftRight(backdrop[backdropIndex++], 24)) * multiplier;
				int sourcePixel = source[sourceIndex++];
				result[resultIndex++] = (BlendEffects.ShiftRight(BlendEffects.ShiftRight(sourcePixel, 24) * weight + rounding & 4278190080L, 0) | BlendEffects.ShiftRight((sourcePixel >> 16 & 255) * weight + rounding & 4278190080L, 8) | BlendEffects.ShiftRight((sourcePixel >> 8 & 255) * weight + rounding & 4278190080L, 16) | BlendEffects.ShiftRight((sourcePixel & 255) * weight + rounding, 24));
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// For the first three ints of each group computes round((s * wb + b * (255 - ws)) / 255),
	/// where wb and ws are the offset-3 ints of backdrop and source; the fourth int keeps the
	/// backdrop's value.
	/// </summary>
	public void ScaleAlphaBlend(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int y = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		int multiplier = 65793;
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			{
				// The step of 2 plus two increments in the body advance i by 4 per group while
				// touching only offsets 0 to 2.
				for (i = 0; i < width * 4; i += 2)
				{
					int sourceWeight = backdropRow[i + 3] * multiplier;
					int backdropWeight = (255 - sourceRow[i + 3]) * multiplier;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * sourceWeight + backdropRow[i] * backdropWeight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * sourceWeight + backdropRow[i] * backdropWeight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * sourceWeight + backdropRow[i] * backdropWeight + rounding, 24);
				}
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Keeps the backdrop alpha unchanged and sets each color to round((s * ba + b * (255 - sa)) /
	/// 255); with sa = ba = 255 the colors come from the source.
	/// </summary>
	public void ReverseAlphaRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				int sourceWeight = BlendEffects.ShiftRight(backdropPixel, 24) * multiplier;
				int backdropWeight = (255 - BlendEffects.ShiftRight(sourcePixel, 24)) * multiplier;
				result[resultIndex++] = (BlendEffects.ShiftRight(backdropPixel & 4278190080L, 0) | BlendEffects.ShiftRight((sourcePixel >> 16 & 255) * sourceWeight + (backdropPixel >> 16 & 255) * backdropWeight + rounding & 4278190080L, 8) | BlendEffects.ShiftRight((sourcePixel >> 8 & 255) * sourceWeight + (backdropPixel >> 8 & 255) * backdropWeight + rounding & 4278190080L, 16) | BlendEffects.ShiftRight((sourcePixel & 255) * sourceWeight + (backdropPixel & 255) * backdropWeight + rounding, 24));
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// For all four ints of a group computes round((s * (255 - wb) + b * (255 - ws)) / 255), where
	/// wb and ws are the offset-3 ints of backdrop and source read at the start of the group.
	/// </summary>
	public void ColorOverlay(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		int sourceWeight = 0;
		int y = 0;
		int backdropWeight = 0;
		int width = result.Width;
		int top = 0;
		int bottom = top + result.Height;
		int multiplier = 65793;
		int rounding = 8388608;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			{
				for (i = 0; i < width * 4; i++)
				{
					sourceWeight = (255 - backdropRow[i + 3]) * multiplier;
					backdropWeight = (255 - sourceRow[i + 3]) * multiplier;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * sourceWeight + backdropRow[i] * backdropWeight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * sourceWeight + backdropRow[i] * backdropWeight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * sourceWeight + backdropRow[i] * backdropWeight + rounding, 24);
					i++;
					backdropRow[i] = BlendEffects.ShiftRight(sourceRow[i] * sourceWeight + backdropRow[i] * backdropWeight + rounding, 24);
				}
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Each channel, alpha included, becomes round((s * (255 - ba) + b * (255 - sa)) / 255). The
	/// result is zero where both alphas are 255, and equals the source where ba = 0 and sa = 255.
	/// </summary>
	public void ColorBlendRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int multiplier = 65793;
		int rounding = 8388608;
		for (int row = 0; row < height; row++)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				int sourceWeight = (255 - BlendEffects.ShiftRight(backdropPixel, 24)) * multiplier;
				int backdropWeight = (255 - BlendEffects.ShiftRight(sourcePixel, 24)) * multiplier;
				result[resultIndex++] = (BlendEffects.ShiftRight(BlendEffects.ShiftRight(sourcePixel, 24) * sourceWeight + BlendEffects.ShiftRight(backdropPixel, 24) * backdropWeight + rounding & 4278190080L, 0) | BlendEffects.ShiftRight((sourcePixel >> 16 & 255) * sourceWeight + (backdropPixel >> 16 & 255) * backdropWeight + rounding & 4278190080L, 8) | BlendEffects.ShiftRight((sourcePixel >> 8 & 255) * sourceWeight + (backdropPixel >> 8 & 255) * backdropWeight + rounding & 4278190080L, 16) | BlendEffects.ShiftRight((sourcePixel & 255) * sourceWeight + (backdropPixel & 255) * backdropWeight + rounding, 24));
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
		}
	}

	
	/// <summary>
	/// For each int computes k1 * s * b / 255 + k2 * s + k3 * b + 255 * k4, rounds and clamps it to
	/// 0..255, and stores it in the backdrop copy before the row is written to result.
	/// </summary>
	public void ApplyColorMatrix(Bitmap source, Bitmap backdrop, Bitmap result)
	{
		int i = 0;
		int j = 0;
		int[] sourceRow = null;
		int[] backdropRow = null;
		float scale = 0f;
		int y = 0;
		int width = result.Width;
		int channelCount = 1;
		int top = 0;
		int bottom = top + result.Height;
		scale = this.k1 / 255f;
		// The int cast truncates toward zero, so the added 0.5 rounds non-negative results to
		// nearest.
		float offset = this.k4 * 255f + 0.5f;
		for (y = top; y < bottom; y++)
		{
			sourceRow = this.ReadRow(source, 0, y, width);
			backdropRow = this.ReadRow(backdrop, 0, y, width);
			{
				// Each int of the row, not each pixel, goes through the formula on its own.
				for (i = 0; i < sourceRow.Length; i++)
				{
					int maximum = 0;
					for (j = 1; j < channelCount; j++)
					{
						int value = (int)(scale * (float)sourceRow[i] * (float)backdropRow[i] + this.k2 * (float)sourceRow[i] + this.k3 * (float)backdropRow[i] + offset);
						if ((value & -256) != 0)
						{
							if ((value & int.MinValue) != 0)
							{
								value = 0;
							}
							else
							{
								value = 255;
							}
						}
						if (value > maximum)
						{
							maximum = value;
						}
						backdropRow[i] = value;
						i++;
					}
					// With k1 = 1, k2 = k3 = k4 = 0 and s = b = 255, this is 255 * 255 / 255 + 0.5
					// = 255.5, which the cast turns into 255.
					int last = (int)(scale * (float)sourceRow[i] * (float)backdropRow[i] + this.k2 * (float)sourceRow[i] + this.k3 * (float)backdropRow[i] + offset);
					// A value outside 0..255 has bits set above the low byte. If the sign bit is
					// set the value was negative and clamps to 0; otherwise it clamps to 255. So
					// -5 becomes 0 and 300 becomes 255.
					if ((last & -256) != 0)
					{
						if ((last & int.MinValue) != 0)
						{
							last = 0;
						}
						else
						{
							last = 255;
						}
					}
					if (last > maximum)
					{
						backdropRow[i] = last;
					}
					else
					{
						backdropRow[i] = maximum;
					}
				}
			}
			this.WriteRow(ref result, 0, y, width, backdropRow);
		}
	}

	
	/// <summary>
	/// Packed form of the color matrix: each channel becomes k1 * s * b + k2 * s + k3 * b + k4,
	/// with the coefficients used as given and the cast truncating. Each result is then clamped to
	/// 0..255 by the same sign-bit test as ApplyColorMatrix.
	/// </summary>
	public void ColorMatrixRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int row = 0;
		while (row < height)
		{
			int rowEnd = resultIndex + width;
			while (resultIndex < rowEnd)
			{
				int sourcePixel = source[sourceIndex++];
				int backdropPixel = backdrop[backdropIndex++];
				int alpha = (int)((float)BlendEffects.ShiftRight(sourcePixel, 24) * (float)BlendEffects.ShiftRight(backdropPixel, 24) * this.k1 + (float)BlendEffects.ShiftRight(sourcePixel, 24) * this.k2 + (float)BlendEffects.ShiftRight(backdropPixel, 24) * this.k3 + this.k4);
				if ((alpha & -256) != 0)
				{
					if ((alpha & int.MinValue) != 0)
					{
						alpha = 0;
					}
					else
					{
						alpha = 255;
					}
				}
				int red = (int)((float)(sourcePixel >> 16 & 255) * (float)(backdropPixel >> 16 & 255) * this.k1 + (float)(sourcePixel >> 16 & 255) * this.k2 + (float)(backdropPixel >> 16 & 255) * this.k3 + this.k4);
				if ((red & -256) != 0)
				{
					if ((red & int.MinValue) != 0)
					{
						red = 0;
					}
					else
					{
						red = 255;
					}
				}
				// Alpha is raised to at least each color in turn, so the stored alpha is never
				// below red, green or blue; alpha 100 with red 150 becomes 150.
				if (alpha < red)
				{
					alpha = red;
				}
				int green = (int)((float)(sourcePixel >> 8 & 255) * (float)(backdropPixel >> 8 & 255) * this.k1 + (float)(sourcePixel >> 8 & 255) * this.k2 + (float)(backdropPixel >> 8 & 255) * this.k3 + this.k4);
				if ((green & -256) != 0)
				{
					if ((green & int.MinValue) != 0)
					{
						green = 0;
					}
					else
					{
						green = 255;
					}
				}
				if (alpha < green)
				{
					alpha = green;
				}
				int blue = (int)((float)(sourcePixel & 255) * (float)(backdropPixel & 255) * this.k1 + (float)(sourcePixel & 255) * this.k2 + (float)(backdropPixel & 255) * this.k3 + this.k4);
				if ((blue & -256) != 0)
				{
					if ((blue & int.MinValue) != 0)
					{
						blue = 0;
					}
					else
					{
						blue = 255;
					}
				}
				if (alpha < blue)
				{
					alpha = blue;
				}
				// All four values were clamped to 0..255 above, so shifting and combining them
				// with | cannot overlap bytes.
				result[resultIndex++] = (alpha << 24 | red << 16 | green << 8 | blue);
			}
			sourceIndex += sourceSkip;
			backdropIndex += backdropSkip;
			resultIndex += resultSkip;
			row++;
		}
	}

	
	/// <summary>
	/// Looks up each channel in lookupTable at source channel * 256 + backdrop channel; source red
	/// 2 with backdrop red 3 reads entry 515. Alpha is then raised to at least each color, as in
	/// ColorMatrixRow. lookupTable must hold 65536 entries before any call that processes a pixel.
	/// </summary>
	public void LookupRow(int width, int height, int[] source, int sourceSkip, int sourceIndex, int[] backdrop, int backdropSkip, int backdropIndex, int[] result, int resultSkip, int resultIndex)
	{
		int row = 0;
		byte[] table = this.lookupTable;
		{
			int sourcePixel;
			int backdropPixel;
			while (row < height)
			{
				int rowEnd = resultIndex + width;
				while (resultIndex < rowEnd)
				{
					sourcePixel = source[sourceIndex++];
					backdropPixel = backdrop[backdropIndex++];
					// Each mask with 0xFF00 moves the source channel into bits 8 to 15, using a
					// shift that differs per channel (16 right for alpha, down to 8 left for
					// blue), while the backdrop channel fills bits 0 to 7.
					int alpha = table[(sourcePixel >> 16 & 65280) | BlendEffects.ShiftRight(backdropPixel, 24)] & 255;
					int red = table[(sourcePixel >> 8 & 65280) | (backdropPixel >> 16 & 255)] & 255;
					int green = table[(sourcePixel & 65280) | (backdropPixel >> 8 & 255)] & 255;
					int blue = table[(sourcePixel << 8 & 65280) | (backdropPixel & 255)] & 255;
					if (red > alpha)
					{
						alpha = red;
					}
					if (green > alpha)
					{
						alpha = green;
					}
					if (blue > alpha)
					{
						alpha = blue;
					}
					result[resultIndex++] = (alpha << 24 | red << 16 | green << 8 | blue);
				}
				sourceIndex += sourceSkip;
				backdropIndex += backdropSkip;
				resultIndex += resultSkip;
				row++;
			}
		}
	}
}
