/*
 * Requantizes a packed 32-bit image in place over several passes, each with a smaller bit count.
 * Each pass checks every interior pixel against its four neighbours; where any byte differs by at
 * least 2^bits, it rounds each byte of that pixel to a nearby value whose low bits repeat its high
 * bits. A rotating three-row copy keeps comparisons on values from before the pass.
 */
using System;
using System.Collections.Generic;
internal static class SmoothingFilter
{
	public static bool Filter(int width, int height, int quality, IList<int> pixels)
	{
		int[] rows = new int[3 * width];
		// Quality 50 gives 5 - 2 = 3 passes with bits 3, 2 and 1; quality 100 gives none.
		int passCount = GetPassCount(quality);
		// Smoothing is skipped only when both sides are under 64; the method returns true in every
		// case.
		if (width < 64 && height < 64)
		{
			return true;
		}
		for (int bits = passCount; bits != 0; bits--)
		{
			SmoothPass(bits, rows, width, height, pixels);
		}
		return true;
	}

	private static void SmoothPass(int bits, int[] rows, int width, int height, IList<int> pixels)
	{
		int threshold = 1 << bits;
		int previous = 0;
		int current = width;
		int next = current + width;
		if (height < 3)
		{
			return;
		}
		// Rows 0 and 1 fill the previous and current slots; each step copies row i + 1 into next
		// and then rotates the three offsets.
		ArrayCopier.CopyList(pixels, rows, width * 2);
		for (int i = 1; i < height - 1; i++)
		{
			int rowStart = i * width;
			int nextRowStart = rowStart + width;
			ArrayCopier.CopyList(pixels, nextRowStart, rows, next, width);
			for (int j = 1; j < width - 1; j++)
			{
				if (!IsFlat(rows, previous, current, next, j, threshold))
				{
					int color = SmoothColor(rows[current + j], bits);
					pixels[rowStart + j] = color;
				}
			}
			int swap = previous;
			previous = current;
			current = next;
			next = swap;
		}
	}

	private static int SmoothColor(int color, int bits)
	{
		return SmoothChannel((color >> 24) & 0xFF, bits) << 24 | SmoothChannel((color >> 16) & 0xFF, bits) << 16 | SmoothChannel((color >> 8) & 0xFF, bits) << 8 | SmoothChannel(color & 0xFF, bits);
	}

	private static int SmoothChannel(int value, int bits)
	{
		int result = value;
		int bestCost = 256;
		for (int i = -1; i <= 1; i++)
		{
			int quantized = 0;
			int cost = 0;
			// Tries the value and one step of 2^bits below and above it, each clamped and
			// quantized; moving a step costs one extra, and the lowest cost wins.
			int candidate = MathUtils.ClampToByte(value + i * (1 << bits));
			Quantize(value, candidate, bits, out quantized, out cost);
			if (i != 0)
			{
				cost++;
			}
			if (cost < bestCost)
			{
				bestCost = cost;
				result = quantized;
			}
		}
		return result;
	}

	private static void Quantize(int original, int candidate, int bits, out int quantized, out int cost)
	{
		int mask = ~((1 << bits) - 1);
		// The low bits are replaced by the top bits: with bits 2, 183 (0xB7) becomes 0xB4 | 2 =
		// 182, costing 2 * |183 - 182| = 2.
		quantized = (candidate & mask) | (candidate >> 8 - bits);
		cost = 2 * Math.Abs(original - quantized);
	}

	private static bool IsSimilar(int first, int second, int threshold)
	{
		for (int i = 0; i < 4; i++)
		{
			int difference = ((first >> i * 8) & 0xFF) - ((second >> i * 8) & 0xFF);
			if (difference >= threshold || difference <= -threshold)
			{
				return false;
			}
		}
		return true;
	}

	private static bool IsFlat(int[] rows, int previous, int current, int next, int x, int threshold)
	{
		if (IsSimilar(rows[current + x], rows[current + x - 1], threshold) && IsSimilar(rows[current + x], rows[current + x + 1], threshold) && IsSimilar(rows[current + x], rows[previous + x], threshold))
		{
			return IsSimilar(rows[current + x], rows[next + x], threshold);
		}
		return false;
	}

	private static int GetPassCount(int quality)
	{
		return 5 - quality / 20;
	}
}
