/*
 * Converts colors between packed ARGB ints, Color values and packed CMYK ints holding cyan,
 * magenta, yellow and black in the top to bottom bytes. The plain methods use integer formulas:
 * black is 255 minus the largest of red, green and blue, the other inks are scaled by that largest
 * value, and the reverse multiplies ink complements and forces alpha to 255. The methods taking
 * streams push values scaled to 0..1 through a ColorTransformPipeline and scale results back by
 * 255 with truncation. Overloads without streams take both streams from EmbeddedSourceFactory,
 * swapping their order by direction.
 */
using System;
using System.IO;
using ZenviNor;

internal static class ColorConverter4
{
	/// <summary>
	/// Each getter pulls one 8-bit channel from the ARGB layout; &gt;&gt; on a negative int keeps
	/// the sign bits, which the 0xFF mask removes.
	/// </summary>
	public static int GetAlpha(int argb)
	{
		return (argb >> 24) & 0xFF;
	}

	public static int GetRed(int argb)
	{
		return (argb >> 16) & 0xFF;
	}

	public static int GetGreen(int argb)
	{
		return (argb >> 8) & 0xFF;
	}

	public static int GetBlue(int argb)
	{
		return argb & 0xFF;
	}

	/// <summary>
	/// Every component must fit in 0..255 or ArgumentOutOfRangeException is thrown; once that
	/// holds, the four shifted values cannot overlap.
	/// </summary>
	public static int Pack(int alpha, int red, int green, int blue)
	{
		ValidateComponent(alpha, ResourceStrings2.GetString(-923321526));
		ValidateComponent(red, ResourceStrings2.GetString(-923321505));
		ValidateComponent(green, ResourceStrings2.GetString(-923321567));
		ValidateComponent(blue, ResourceStrings2.GetString(-923321548));
		return (alpha << 24) | (red << 16) | (green << 8) | blue;
	}

	private static void ValidateComponent(int value, string name)
	{
		// Only a value within 0..255 survives the 8-bit mask unchanged, so 256 and every negative
		// value are rejected.
		if ((value & 0xFF) != value)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923697662));
		}
	}

	/// <summary>
	/// Alpha is ignored. Example: red 200, green 100, blue 0 gives black 55 and scale 200, so cyan
	/// 0, magenta 255 * 100 / 200 = 127 and yellow 255, packed as 0x007FFF37.
	/// </summary>
	public static int[] ToCmykArray(int[] colors)
	{
		int[] result = new int[colors.Length];
		for (int index = 0; index < colors.Length; index++)
		{
			int blue = colors[index] & 0xFF;
			int green = (colors[index] >> 8) & 0xFF;
			int red = (colors[index] >> 16) & 0xFF;
			// Equals 255 minus the largest channel, so scale below is that largest channel.
			int black = Math.Min(Math.Min(255 - blue, 255 - green), 255 - red);
			// Black 255 means every channel is zero and scale would be zero; this branch avoids
			// the division and leaves cyan, magenta and yellow at zero.
			if (black < 255)
			{
				int scale = 255 - black;
				int cyan = 255 * (scale - red) / scale;
				int magenta = 255 * (scale - green) / scale;
				int yellow = 255 * (scale - blue) / scale;
				result[index] = (cyan << 24) | (magenta << 16) | (yellow << 8) | black;
			}
			else
			{
				result[index] = black;
			}
		}
		return result;
	}

	/// <summary>
	/// Writes four bytes per color in cyan, magenta, yellow, black order from colors[start] onward;
	/// the end is clamped to the array length, but start itself must not exceed it.
	/// </summary>
	public static byte[] GetCmykBytes(int[] colors, int start, int count)
	{
		int position;
		int end = Math.Min(start + count, colors.Length);
		byte[] result = new byte[(end - start) * 4];
		position = 0;
		for (int index = start; index < end; index++)
		{
			int blue = colors[index] & 0xFF;
			int green = (colors[index] >> 8) & 0xFF;
			int red = (colors[index] >> 16) & 0xFF;
			int black = Math.Min(Math.Min(255 - blue, 255 - green), 255 - red);
			if (black < 255)
			{
				int scale = 255 - black;
				result[position++] = (byte)(255 * (scale - red) / scale);
				result[position++] = (byte)(255 * (scale - green) / scale);
				result[position++] = (byte)(255 * (scale - blue) / scale);
				result[position++] = (byte)black;
			}
			else
			{
				result[position++] = 0;
				result[position++] = 0;
				result[position++] = 0;
				result[position++] = (byte)black;
			}
		}
		return result;
	}

	public static int ToCmyk(int argb)
	{
		int blue = argb & 0xFF;
		int green = (argb >> 8) & 0xFF;
		int red = (argb >> 16) & 0xFF;
		int black = Math.Min(Math.Min(255 - blue, 255 - green), 255 - red);
		if (black < 255)
		{
			int scale = 255 - black;
			int cyan = 255 * (scale - red) / scale;
			int magenta = 255 * (scale - green) / scale;
			int yellow = 255 * (scale - blue) / scale;
			return (cyan << 24) | (magenta << 16) | (yellow << 8) | black;
		}
		return black;
	}

	/// <summary>
	/// Color.ToArgb yields the same layout the int overload reads.
	/// </summary>
	public static int ToCmyk(Color color)
	{
		return ToCmyk(color.ToArgb());
	}

	public static int[] ToCmykArray(Color[] colors)
	{
		int[] result = new int[colors.Length];
		for (int index = 0; index < colors.Length; index++)
		{
			int argb = colors[index].ToArgb();
			int blue = argb & 0xFF;
			int green = (argb >> 8) & 0xFF;
			int red = (argb >> 16) & 0xFF;
			int black = Math.Min(Math.Min(255 - blue, 255 - green), 255 - red);
			if (black < 255)
			{
				int scale = 255 - black;
				int cyan = 255 * (scale - red) / scale;
				int magenta = 255 * (scale - green) / scale;
				int yellow = 255 * (scale - blue) / scale;
				result[index] = (cyan << 24) | (magenta << 16) | (yellow << 8) | black;
			}
			else
			{
				result[index] = black;
			}
		}
		return result;
	}

	/// <summary>
	/// Each channel is 255 minus its ink, scaled by 255 minus black with integer division. From
	/// 0x007FFF37 this gives red 255 * 200 / 255 = 200, green 128 * 200 / 255 = 100 and blue 0,
	/// matching the forward example.
	/// </summary>
	public static Color[] FromCmykArray(int[] colors)
	{
		Color[] result = new Color[colors.Length];
		for (int index = 0; index < colors.Length; index++)
		{
			int cmyk = colors[index];
			int cyan = (cmyk >> 24) & 0xFF;
			int magenta = (cmyk >> 16) & 0xFF;
			int yellow = (cmyk >> 8) & 0xFF;
			int black = cmyk & 0xFF;
			int red = (255 - cyan) * (255 - black) / 255;
			int green = (255 - magenta) * (255 - black) / 255;
			int blue = (255 - yellow) * (255 - black) / 255;
			// -16777216 is 0xFF000000, so alpha is 255 whatever the input.
			int argb = -16777216 | (red << 16) | (green << 8) | blue;
			result[index] = Color.FromArgb(argb);
		}
		return result;
	}

	public static Color FromCmyk(int cmyk)
	{
		int cyan = (cmyk >> 24) & 0xFF;
		int magenta = (cmyk >> 16) & 0xFF;
		int yellow = (cmyk >> 8) & 0xFF;
		int black = cmyk & 0xFF;
		int red = (255 - cyan) * (255 - black) / 255;
		int green = (255 - magenta) * (255 - black) / 255;
		int blue = (255 - yellow) * (255 - black) / 255;
		return Color.FromArgb(-16777216 | (red << 16) | (green << 8) | blue);
	}

	/// <summary>
	/// Same arithmetic as FromCmykArray, returning the packed ARGB ints instead of Color values.
	/// </summary>
	public static int[] ToArgbArray(int[] colors)
	{
		int[] result = new int[colors.Length];
		for (int index = 0; index < colors.Length; index++)
		{
			int cmyk = colors[index];
			int cyan = (cmyk >> 24) & 0xFF;
			int magenta = (cmyk >> 16) & 0xFF;
			int yellow = (cmyk >> 8) & 0xFF;
			int black = cmyk & 0xFF;
			int red = (255 - cyan) * (255 - black) / 255;
			int green = (255 - magenta) * (255 - black) / 255;
			int blue = (255 - yellow) * (255 - black) / 255;
			result[index] = -16777216 | (red << 16) | (green << 8) | blue;
		}
		return result;
	}

	/// <summary>
	/// Each call opens both embedded sources and builds a new pipeline; the array overload builds
	/// it once for all colors.
	/// </summary>
	public static Color[] ToColorArrayIcc(int[] colors)
	{
		return ToColorArrayIcc(colors, EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream, EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream);
	}

	public static Color[] ToColorArrayIcc(int[] colors, Stream sourceProfile, Stream targetProfile)
	{
		// One pipeline and one pair of buffers serve the whole loop; four values go in and three
		// come out.
		ColorTransformPipeline pipeline = new ColorTransformPipeline(sourceProfile, targetProfile);
		double[] output = new double[3];
		double[] input = new double[4];
		Color[] result = new Color[colors.Length];
		for (int index = 0; index < colors.Length; index++)
		{
			int cmyk = colors[index];
			input[0] = ((cmyk >> 24) & 0xFF) / 255.0;
			input[1] = ((cmyk >> 16) & 0xFF) / 255.0;
			input[2] = ((cmyk >> 8) & 0xFF) / 255.0;
			input[3] = (cmyk & 0xFF) / 255.0;
			pipeline.Transform(input, output);
			// The cast truncates, so an output of 0.999 becomes 254 rather than 255.
			int red = (byte)(output[0] * 255.0);
			int green = (byte)(output[1] * 255.0);
			int blue = (byte)(output[2] * 255.0);
			int argb = -16777216 | (red << 16) | (green << 8) | blue;
			result[index] = Color.FromArgb(argb);
		}
		return result;
	}

	public static Color ToColorIcc(int cmyk)
	{
		return ToColorIcc(cmyk, EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream, EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream);
	}

	public static Color ToColorIcc(int cmyk, Stream sourceProfile, Stream targetProfile)
	{
		ColorTransformPipeline pipeline = new ColorTransformPipeline(sourceProfile, targetProfile);
		double[] output = new double[3];
		double[] input = new double[4];
		input[0] = ((cmyk >> 24) & 0xFF) / 255.0;
		input[1] = ((cmyk >> 16) & 0xFF) / 255.0;
		input[2] = ((cmyk >> 8) & 0xFF) / 255.0;
		input[3] = (cmyk & 0xFF) / 255.0;
		pipeline.Transform(input, output);
		int red = (byte)(output[0] * 255.0);
		int green = (byte)(output[1] * 255.0);
		int blue = (byte)(output[2] * 255.0);
		return Color.FromArgb(-16777216 | (red << 16) | (green << 8) | blue);
	}

	/// <summary>
	/// Three normalized channels go in and four come out, packed with the first output in the top
	/// byte like the CMYK ints elsewhere in this class; the input's alpha is ignored.
	/// </summary>
	public static int[] ToArgbArrayIcc(Color[] colors, Stream sourceProfile, Stream targetProfile)
	{
		ColorTransformPipeline pipeline = new ColorTransformPipeline(sourceProfile, targetProfile);
		double[] input = new double[3];
		double[] output = new double[4];
		int[] result = new int[colors.Length];
		for (int index = 0; index < colors.Length; index++)
		{
			int argb = colors[index].ToArgb();
			input[0] = ((argb >> 16) & 0xFF) / 255.0;
			input[1] = ((argb >> 8) & 0xFF) / 255.0;
			input[2] = (argb & 0xFF) / 255.0;
			pipeline.Transform(input, output);
			int cyan = (byte)(output[0] * 255.0);
			int magenta = (byte)(output[1] * 255.0);
			int yellow = (byte)(output[2] * 255.0);
			int black = (byte)(output[3] * 255.0);
			result[index] = (cyan << 24) | (magenta << 16) | (yellow << 8) | black;
		}
		return result;
	}

	/// <summary>
	/// Byte layout and start/count clamping match GetCmykBytes, but the values come from the
	/// pipeline instead of the formula.
	/// </summary>
	public static byte[] GetCmykBytesIcc(int[] colors, int start, int count, Stream sourceProfile, Stream targetProfile)
	{
		ColorTransformPipeline pipeline = new ColorTransformPipeline(sourceProfile, targetProfile);
		double[] input = new double[3];
		double[] output = new double[4];
		int end = Math.Min(start + count, colors.Length);
		byte[] result = new byte[(end - start) * 4];
		int position = 0;
		for (int index = start; index < end; index++)
		{
			input[0] = ((colors[index] >> 16) & 0xFF) / 255.0;
			input[1] = ((colors[index] >> 8) & 0xFF) / 255.0;
			input[2] = (colors[index] & 0xFF) / 255.0;
			pipeline.Transform(input, output);
			result[position++] = (byte)(output[0] * 255.0);
			result[position++] = (byte)(output[1] * 255.0);
			result[position++] = (byte)(output[2] * 255.0);
			result[position++] = (byte)(output[3] * 255.0);
		}
		return result;
	}

	/// <summary>
	/// Passes the embedded sources in the opposite order to ToColorArrayIcc, because this direction
	/// takes three channels in and gives four out.
	/// </summary>
	public static int[] ToArgbArray(Color[] colors)
	{
		return ToArgbArrayIcc(colors, EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream, EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream);
	}

	public static int ToArgb3(Color color)
	{
		return ToArgbIcc(color, EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream, EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream);
	}

	/// <summary>
	/// Builds its own pipeline on every call, like ToColorIcc.
	/// </summary>
	public static int ToArgbIcc(Color color, Stream sourceProfile, Stream targetProfile)
	{
		ColorTransformPipeline pipeline = new ColorTransformPipeline(sourceProfile, targetProfile);
		double[] input = new double[3];
		double[] output = new double[4];
		int argb = color.ToArgb();
		input[0] = ((argb >> 16) & 0xFF) / 255.0;
		input[1] = ((argb >> 8) & 0xFF) / 255.0;
		input[2] = (argb & 0xFF) / 255.0;
		pipeline.Transform(input, output);
		byte cyan = (byte)(output[0] * 255.0);
		int magenta = (byte)(output[1] * 255.0);
		int yellow = (byte)(output[2] * 255.0);
		int black = (byte)(output[3] * 255.0);
		return (cyan << 24) | (magenta << 16) | (yellow << 8) | black;
	}
}
