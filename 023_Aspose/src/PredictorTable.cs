/*
 * Pixel row helpers. A table of RowPredictor delegates is chosen by the low three bits of a mode
 * value. Bounds-checked routines fill or blend runs of pixels stored either as four bytes each or
 * as packed ints. The blend routines add the given color to the existing pixel scaled by the
 * inverse of the color's alpha. Every public routine checks offsets and lengths before it checks
 * the count, so a bad offset throws even when the count is zero.
 */
using System;

internal static partial class PredictorTable
{
	private static readonly RowPredictor[] predictors = new RowPredictor[]
	{
		Reserved,
		Lerp,
		Composite,
		CompositeWithAlpha,
		CopyRow,
		Scale,
		CopyRow,
		Scale,
	};

	/// <summary>
	/// Masking with 7 keeps the index within the eight entries. For example, mode 13 becomes 5 and
	/// selects Scale. Entries 6 and 7 repeat CopyRow and Scale.
	/// </summary>
	public static RowPredictor GetPredictor(ame d)
	{
		d &= (ame)7;
		return predictors[(int)d];
	}

	/// <summary>
	/// Source pixels start at d[v], destination pixels at c[t], n is the pixel count, and B is the
	/// four-byte color.
	/// </summary>
	public static void BlendFourBytePixels(byte[] d, int v, byte[] c, int t, int n, byte[] B)
	{
		if (t + n * 4 > c.Length)
		{
			throw new ArgumentException(ResourceCache.Lookup(596876005));
		}

		if (t < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596875976));
		}

		if (B.Length != 4)
		{
			throw new ArgumentException(ResourceCache.Lookup(596875839));
		}

		if (n <= 0)
		{
			return;
		}

		// When ColorMath.d accepts the color, nothing is written. An in-place call returns, and
		// separate source and destination arrays throw.
		if (ColorMath.d(B))
		{
			if (d != c) throw new NotImplementedException();
			return;
		}

		var a = B[3];
		// A fully opaque color replaces the destination pixels outright.
		if (a == 255)
		{
			var d2 = B[0];
			var v2 = B[1];
			var c2 = B[2];
			var t2 = B[3];
			int i;
			for (i = 0; i < n; i++)
			{
				c[t + i * 4] = d2;
				c[t + i * 4 + 1] = v2;
				c[t + i * 4 + 2] = c2;
				c[t + i * 4 + 3] = t2;
			}
			return;
		}

		// The inverse alpha is 255 - a. For example, a = 128 gives 127.
		var a2 = (byte)(256 - (a + 1));
		for (var j = 0; j < n; j++)
		{
			BlendOnePixel(d, v + j * 4, c, t + j * 4, B, a2);
		}
	}

	public static void BlendIntPixels(int[] d, int v, int[] c, int t, int n, int B)
	{
		if (v + n > d.Length)
		{
			throw new ArgumentException(ResourceCache.Lookup(596875789));
		}

		if (v < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596875856));
		}

		if (t + n > c.Length)
		{
			throw new ArgumentException(ResourceCache.Lookup(596876005));
		}

		if (t < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596875847));
		}

		if (n <= 0)
		{
			return;
		}

		// A zero color leaves an in-place row untouched. Separate arrays throw.
		if (B == 0)
		{
			if (d != c) throw new NotImplementedException();
			return;
		}

		var c2 = B;
		// Alpha is the top byte of the packed color.
		var t2 = (byte)(B >> 24);
		if (t2 == 255)
		{
			for (var i = 0; i < n; i++)
			{
				c[t + i] = c2;
			}
			return;
		}

		var a = (byte)(256 - (t2 + 1));
		for (var j = 0; j < n; j++)
		{
			// Adds the whole packed color to the existing pixel after ColorMath.d scales it by the
			// inverse alpha.
			c[t + j] = c2 + (int)ColorMath.d((uint)d[v + j], (uint)a);
		}
	}

	public static void FillBytePixels(byte[] d, int v, int c, byte[] t)
	{
		if (v + c * 4 > d.Length)
		{
			throw new ArgumentException(ResourceCache.Lookup(596876005));
		}

		if (v < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596875850));
		}

		if (t.Length != 4)
		{
			throw new ArgumentException(ResourceCache.Lookup(596875839));
		}

		if (c <= 0)
		{
			return;
		}

		var d2 = t[0];
		var v2 = t[1];
		var c2 = t[2];
		var t2 = t[3];
		for (var i = 0; i < c; i++)
		{
			d[v + i * 4] = d2;
			d[v + i * 4 + 1] = v2;
			d[v + i * 4 + 2] = c2;
			d[v + i * 4 + 3] = t2;
		}
	}

	public static void FillIntPixels(int[] d, int v, int c, int t)
	{
		if (v + c > d.Length)
		{
			throw new ArgumentException(ResourceCache.Lookup(596876005));
		}

		if (v < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596876721));
		}

		if (c <= 0)
		{
			return;
		}

		for (var i = 0; i < c; i++)
		{
			d[v + i] = t;
		}
	}

	/// <summary>
	/// Each channel becomes n[i] + ((source * B) &gt;&gt; 8), truncated to a byte. For example,
	/// source 200, B 127 and n 128 give 99 + 128 = 227. The ushort product fits because 255 * 255 =
	/// 65025.
	/// </summary>
	public static void BlendOnePixel(byte[] d, int v, byte[] c, int t, byte[] n, byte B)
	{
		var b = d[v];
		var b2 = d[v + 1];
		var b3 = d[v + 2];
		var b4 = d[v + 3];
		var num = (ushort)0;
		num = (ushort)(b * B);
		var b5 = (byte)(n[0] + (num >> 8));
		num = (ushort)(b2 * B);
		var b6 = (byte)(n[1] + (num >> 8));
		num = (ushort)(b3 * B);
		var b7 = (byte)(n[2] + (num >> 8));
		num = (ushort)(b4 * B);
		var b8 = (byte)(n[3] + (num >> 8));
		c[t] = b5;
		c[t + 1] = b6;
		c[t + 2] = b7;
		c[t + 3] = b8;
	}

	private static void Lerp(int[] d, int v, int[] c, int t, int n, byte B)
	{
		if (n > 0)
		{
			// The two weights add up to 256, so each result mixes source and destination in
			// proportion to num.
			var num = (uint)ColorMath.d(B);
			var num2 = 256u - num;
			do
			{
				d[v] = (int)(ColorMath.d((uint)c[t], num) + ColorMath.d((uint)d[v], num2));
				t++;
				v++;
			}
			while (--n > 0);
		}
	}

	private static void Composite(int[] d, int v, int[] c, int t, int n, byte B)
	{
		if (n > 0)
		{
			do
			{
				d[v] = ColorMath.v(c[t], d[v]);
				t++;
				v++;
			}
			while (--n > 0);
		}
	}

	private static void CompositeWithAlpha(int[] d, int v, int[] c, int t, int n, byte B)
	{
		if (n > 0)
		{
			do
			{
				d[v] = ColorMath.t(c[t], d[v], B);
				t++;
				v++;
			}
			while (--n > 0);
		}
	}

	private static void CopyRow(int[] d, int v, int[] c, int t, int n, byte B)
	{
		if (n > 0)
		{
			do
			{
				d[v] = c[t];
				t++;
				v++;
			}
			while (--n > 0);
		}
	}

	private static void Scale(int[] d, int v, int[] c, int t, int n, byte B)
	{
		if (n > 0)
		{
			do
			{
				// Adding 1 lets B = 255 scale by the full 256.
				d[v] = (int)ColorMath.d((uint)c[t], B + 1u);
				t++;
				v++;
			}
			while (--n > 0);
		}
	}

	/// <summary>
	/// d and v are the destination array and offset, c and t the source array and offset, n the
	/// pixel count, and B an 8-bit parameter used by some predictors.
	/// </summary>
	public delegate void RowPredictor(int[] d, int v, int[] c, int t, int n, byte B);
}
