/*
 * Composites packed ARGB source pixels onto a destination run in place. Source alpha is scaled by
 * an opacity byte, and the per-channel absolute difference serves as the blended colour. The IList
 * overload passes arrays straight through; for other lists it blends the pieces produced by
 * ArrayUtils.ChunkInts and copies each piece back.
 */
using System;
using System.Collections.Generic;

internal sealed class PixelBlender
{
	public static int BlendPixels(int[] a, int b, int[] c, int g, int l, byte m)
	{
		if (b + l > a.Length || g + l > c.Length)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312525581));
		}
		float opacity = (float)(int)m / 255f;
		for (int i = 0; i < l; i++)
		{
			int num2 = g + i;
			int num3 = c[num2];
			// The shift is arithmetic, so alpha 0 gives 0 and any nonzero alpha gives a nonzero
			// result, even above 127 where the int is negative. Only fully transparent source
			// pixels are skipped.
			if (num3 >> 24 == 0)
			{
				continue;
			}
			int num4 = b + i;
			int num5 = a[num4];
			float num6 = (float)((num3 >> 24) & 0xFF) / 255f;
			float num7 = ((float)((num3 >> 16) & 0xFF) / 255f);
			float num8 = ((float)((num3 >> 8) & 0xFF) / 255f);
			float num9 = ((float)(num3 & 0xFF) / 255f);
			float num10 = ((float)((num5 >> 24) & 0xFF) / 255f);
			float num11 = ((float)((num5 >> 16) & 0xFF) / 255f);
			float num12 = ((float)((num5 >> 8) & 0xFF) / 255f);
			float num13 = ((float)(num5 & 0xFF) / 255f);
			float num14 = opacity * num6;
			float num15 = Difference(num11, num7);
			float num16 = Difference(num12, num8);
			float num17 = Difference(num13, num9);
			// Output alpha is the union of the two alphas: an effective source of 0.5 over a
			// destination of 0.5 gives 0.75, stored as 191 after truncation.
			float num18 = num14 + num10 - num14 * num10;
			byte b2 = (byte)(num18 * 255f);
			byte b3 = (byte)(BlendChannel(num10, num14, num18, num11, num7, num15) * 255f);
			byte b4 = (byte)(BlendChannel(num10, num14, num18, num12, num8, num16) * 255f);
			byte b5 = (byte)(BlendChannel(num10, num14, num18, num13, num9, num17) * 255f);
			a[num4] = (b2 << 24) | (b3 << 16) | (b4 << 8) | b5;
		}
		return l;
	}

	public static int BlendPixels(IList<int> a, int b, int[] c, int g, int l, byte m)
	{
		int[] array = a as int[];
		if (array != null)
		{
			return BlendPixels(array, b, c, g, l, m);
		}
		int num2 = b;
		int num3 = g;
		foreach (int[] item in ArrayUtils.ChunkInts(a, b, l, 1024))
		{
			BlendPixels(item, 0, c, num3, item.Length, m);
			ArrayUtils.CopyInts(item, 0L, a, num2, item.Length);
			num2 += item.Length;
			num3 += item.Length;
		}
		return l;
	}

	private static float BlendChannel(float a, float b, float c, float g, float l, float m)
	{
		// Weights the source where it covers alone, the difference where both overlap, and the
		// destination where it covers alone, then divides by the output alpha. For example, an
		// opaque source red of 0 over an opaque destination red of 255 gives 1, which is stored as
		// 255.
		float num = (b * (1f - a) * l + b * a * m + (1f - b) * a * g) / c;
		if (num < 0f)
		{
			num = 0f;
		}
		else if (num > 1f)
		{
			num = 1f;
		}
		return num;
	}

	private static float Overlay(float a, float b)
	{
		if (b < 0.5f)
		{
			return 2f * a * b;
		}
		return a + b - a * b;
	}

	private static float Difference(float a, float b)
	{
		if (a > b)
		{
			return a - b;
		}
		return b - a;
	}

	private static float Screen(float a, float b)
	{
		return a + b - a * b;
	}
}
