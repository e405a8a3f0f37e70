using System;

internal static class ColorUtilities
{
	/// <summary>
	/// Cached once so the packed white and black values are not recomputed on each call.
	/// </summary>
	private static readonly int whiteArgb = ZenviNor.Color.White.ToArgb();
	private static readonly int blackArgb = ZenviNor.Color.Black.ToArgb();
	public static int GetWhiteArgb()
	{
		return whiteArgb;
	}
	public static int GetBlackArgb()
	{
		return blackArgb;
	}
	/// <summary>
	/// Converts a packed integer color array to Color[] array.
	/// </summary>
	/// <param name="colors">The colors array.</param>
	/// <returns>The colors.</returns>
	public static ZenviNor.Color[] ToColorArray(int[] colors)
	{
		if (colors == null)
		{
			return null;
		}
		ZenviNor.Color[] result = new ZenviNor.Color[colors.Length];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = ZenviNor.Color.FromArgb(colors[i]);
		}
		return result;
	}
	/// <summary>
	/// Converts the Color[] array to an array of packed integer colors.
	/// </summary>
	/// <param name="colors">The colors.</param>
	/// <returns>The packed integer colors.</returns>
	public static int[] ToArgbArray(ZenviNor.Color[] colors)
	{
		if (colors == null)
		{
			return null;
		}
		int[] result = new int[colors.Length];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = colors[i].ToArgb();
		}
		return result;
	}
	/// <summary>
	/// Converts an integer ARGB color to a 64-bit ARGB color with 16 bits per channel.
	/// </summary>
	/// <param name="argb">The ARGB color as an integer.</param>
	/// <returns>The 64-bit color as a long.</returns>
	public static long ExpandToLong(int argb)
	{
		// The uint cast stops sign extension, so an alpha of 0x80 or above stays a positive
		// channel.
		long alpha = (long)((ulong)(((uint)argb >> 24) & 255));
		alpha = ((alpha << 8) | alpha);
		long red = (((uint)argb >> 16) & 255);
		red = ((red << 8) | red);
		long green = (((uint)argb >> 8) & 255);
		green = ((green << 8) | green);
		long blue = (long)((ulong)argb & 255);
		blue = ((blue << 8) | blue);
		return (alpha << 48) | (red << 32) | (green << 16) | blue;
	}
	/// <summary>
	/// Converts an Int array of ARGB colors to an Int64 array of ARGB colors with 16 bits per channel.
	/// </summary>
	/// <param name="argbColors">The ARGB colors.</param>
	/// <returns>The 64-bit colors array.</returns>
	public static long[] ExpandArrayToLong(int[] argbColors)
	{
		long[] result = new long[argbColors.Length];
		for (int i = 0; i < argbColors.Length; i++)
		{
			long channel = (long)((ulong)(((uint)argbColors[i] >> 24) & 255));
			channel = ((channel << 8) | channel);
			result[i] = channel << 48;
			channel = (((uint)argbColors[i] >> 16) & 255);
			channel = ((channel << 8) | channel);
			result[i] |= (channel << 32);
			channel = (((uint)argbColors[i] >> 8) & 255);
			channel = ((channel << 8) | channel);
			result[i] |= (channel << 16);
			channel = (long)((ulong)(uint)argbColors[i] & 255);
			channel = ((channel << 8) | channel);
			result[i] |= channel;
		}
		return result;
	}
}
