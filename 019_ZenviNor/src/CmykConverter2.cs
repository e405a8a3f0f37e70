using System;
using System.IO;
using ZenviNor;

/// <summary>
/// Provides conversions between RGB and CMYK colors
/// </summary>
internal static class CmykConverter2
{
	/// <summary>
	/// Performs conversion from the array of 32-bit ARGB values to the array of the corresponding <see cref="CmykColor"/> values
	/// </summary>
	/// <param name="from">An array of 32-bit ARGB values to convert from</param>
	/// <returns>An array of the corresponding <see cref="CmykColor"/> values</returns>
	public static CmykColor[] ArgbArrayToCmyk(int[] from)
	{
		int k, t;
		CmykColor[] to = new CmykColor[from.Length];
		for (t = 0; t < from.Length; t++)
		{
			int b = (int)(from[t] & 0xFF);
			int g = (int)((from[t] >> 8) & 0xFF);
			int r = (int)((from[t] >> 16) & 0xFF);
			k = Math.Min(Math.Min(255 - b, 255 - g), 255 - r);
			if (k < 255)
			{
				int c = (int)(((255.0 * (255 - r - k)) / (255 - k)));
				int y = (int)(((255.0 * (255 - g - k)) / (255 - k)));
				int m = (int)(((255.0 * (255 - b - k)) / (255 - k)));
				to[t] = CmykColor.FromParams(c, y, m, k);
			}
			else
			{
				to[t] = CmykColor.FromParams(0, 0, 0, k);
			}
		}

		return to;
	}

	/// <summary>
	/// Performs conversion from the array of <see cref="Color"/> values to the array of the corresponding <see cref="CmykColor"/> values
	/// </summary>
	/// <param name="from">An array of <see cref="Color"/> values to convert from</param>
	/// <returns>An array of the corresponding <see cref="CmykColor"/> values</returns>
	public static CmykColor[] ColorArrayToCmyk(Color[] from)
	{
		int k, t;
		CmykColor[] to = new CmykColor[from.Length];
		for (t = 0; t < from.Length; t++)
		{
			int b = from[t].B;
			int g = from[t].G;
			int r = from[t].R;
			k = Math.Min(Math.Min(255 - b, 255 - g), 255 - r);
			if (k < 255)
			{
				int c = (int)(((255.0 * (255 - r - k)) / (255 - k)));
				int y = (int)(((255.0 * (255 - g - k)) / (255 - k)));
				int m = (int)(((255.0 * (255 - b - k)) / (255 - k)));
				to[t] = CmykColor.FromParams(c, y, m, k);
			}
			else
			{
				to[t] = CmykColor.FromParams(0, 0, 0, k);
			}
		}

		return to;
	}

	/// <summary>
	/// Performs conversion from a 32-bit ARGB value to the corresponding <see cref="CmykColor"/> value
	/// </summary>
	/// <param name="from">A 32-bit ARGB value to convert from</param>
	/// <returns>A resulting <see cref="CmykColor"/> converted from the ARGB value</returns>
	public static CmykColor ArgbToCmyk(int from)
	{
		int b = (int)(from & 0xFF);
		int g = (int)((from >> 8) & 0xFF);
		int r = (int)((from >> 16) & 0xFF);

		int k = Math.Min(Math.Min(255 - b, 255 - g), 255 - r);
		if (k < 255)
		{
			int c = (int)(((255.0 * (255 - r - k)) / (255 - k)));
			int y = (int)(((255.0 * (255 - g - k)) / (255 - k)));
			int m = (int)(((255.0 * (255 - b - k)) / (255 - k)));
			return CmykColor.FromParams(c, y, m, k);
		}

		return CmykColor.FromParams(0, 0, 0, k);
	}

	/// <summary>
	/// Performs conversion from the array of <see cref="CmykColor"/> values to the array of the corresponding <see cref="Color"/> values
	/// </summary>
	/// <param name="from">An array of <see cref="CmykColor"/> values to convert from</param>
	/// <returns>An array of the corresponding <see cref="Color"/> values</returns>
	public static Color[] CmykArrayToColor(CmykColor[] from)
	{
		Color[] to = new Color[from.Length];
		for (int t = 0; t < from.Length; t++)
		{
			to[t] = Color.FromArgb((255 - from[t].C) * (255 - from[t].K) / 255, (255 - from[t].M) * (255 - from[t].K) / 255,
				(255 - from[t].Y) * (255 - from[t].K) / 255);
		}

		return to;
	}

	/// <summary>
	/// Performs conversion from the array of <see cref="CmykColor"/> values to the array of the corresponding 32-bit ARGB color values
	/// </summary>
	/// <param name="from">An array of <see cref="CmykColor"/> values to convert from</param>
	/// <returns>An array of the corresponding 32-bit ARGB color values</returns>
	public static int[] CmykArrayToArgb(CmykColor[] from)
	{
		int[] to = new int[from.Length];
		for (int t = 0; t < from.Length; t++)
		{
			to[t] = unchecked((int)0xFF000000) |
					((((255 - (int)from[t].C) * (255 - (int)from[t].K) / 255) << 16) & 0x00FF0000) |
					((((255 - (int)from[t].M) * (255 - (int)from[t].K) / 255) << 8) & 0x0000FF00) |
					((((255 - (int)from[t].Y) * (255 - (int)from[t].K) / 255)) & 0x000000FF);
		}

		return to;
	}

	/// <summary>
	/// Performs conversion from a <see cref="CmykColor"/> value to the corresponding <see cref="Color"/> value
	/// </summary>
	/// <param name="from">A <see cref="CmykColor"/> value to convert from</param>
	/// <returns>A resulting <see cref="Color"/> converted from the <see cref="CmykColor"/></returns>
	public static Color CmykToColor(CmykColor from)
	{
		return Color.FromArgb((255 - from.C) * (255 - from.K) / 255, (255 - from.M) * (255 - from.K) / 255,
			(255 - from.Y) * (255 - from.K) / 255);
	}

	/// <summary>
	/// Performs conversion from a <see cref="CmykColor"/> value to the corresponding <see cref="Color"/> value using the specified ICC profiles
	/// </summary>
	/// <param name="from">A <see cref="CmykColor"/> value to convert from</param>
	/// <param name="cmykIccProfileStream"><see cref="Stream"/> with an ICC profile for Cmyk color space</param>
	/// <param name="rgbIccProfileStream"><see cref="Stream"/> with an ICC profile for Rgb color space</param>
	/// <returns>A resulting <see cref="Color"/> converted from the <see cref="CmykColor"/></returns>
	public static Color CmykToRgbWithStreams(CmykColor from, Stream cmykIccProfileStream, Stream rgbIccProfileStream)
	{
		double[] cmykComponents = new double[4];
		double[] rgbComponents = new double[3];

		const double byteToDoubleNormalizer = 255.0d;
		ColorTransformPipeline colorManagement = new ColorTransformPipeline(cmykIccProfileStream, rgbIccProfileStream);
		long fromValue = from.ToValue();
		cmykComponents[0] = ((fromValue >> 24) & 0xFF) / byteToDoubleNormalizer;
		cmykComponents[1] = ((fromValue >> 16) & 0xFF) / byteToDoubleNormalizer;
		cmykComponents[2] = ((fromValue >> 8) & 0xFF) / byteToDoubleNormalizer;
		cmykComponents[3] = ((fromValue) & 0xFF) / byteToDoubleNormalizer;

		colorManagement.Transform(cmykComponents, rgbComponents);
		
		return Color.FromArgb((byte)(rgbComponents[0] * 255), (byte)(rgbComponents[1] * 255), (byte)(rgbComponents[2] * 255));
	}

	/// <summary>
	/// Performs conversion from the array of <see cref="CmykColor"/> values to the array of the corresponding <see cref="Color"/> values
	/// </summary>
	/// <param name="from">An array of <see cref="CmykColor"/> values to convert from</param>
	/// <returns>An array of the corresponding <see cref="Color"/> values</returns>
	public static Color[] CmykArrayToRgb(CmykColor[] from)
	{
		return CmykArrayToRgbWithStreams(from, EmbeddedResourceLoader.OpenEmbeddedSource().Stream, EmbeddedResourceLoader.OpenResourceSource().Stream);
	}

	/// <summary>
	/// Performs conversion from a <see cref="CmykColor"/> value to the corresponding <see cref="Color"/> value using the built-in ICC profiles
	/// </summary>
	/// <param name="from">A <see cref="CmykColor"/> value to convert from</param>
	/// <returns>A resulting <see cref="Color"/> converted from the <see cref="CmykColor"/></returns>
	public static Color CmykToRgb(CmykColor from)
	{
		return CmykToRgbWithStreams(from, EmbeddedResourceLoader.OpenEmbeddedSource().Stream, EmbeddedResourceLoader.OpenResourceSource().Stream);
	}

	/// <summary>
	/// Performs conversion from the array of <see cref="CmykColor"/> values to the array of the corresponding <see cref="Color"/> values using the specified ICC profiles
	/// </summary>
	/// <param name="from">An array of <see cref="CmykColor"/> values to convert from</param>
	/// <param name="cmykIccProfileStream"><see cref="Stream"/> with an ICC profile for Cmyk color space</param>
	/// <param name="rgbIccProfileStream"><see cref="Stream"/> with an ICC profile for Rgb color space</param>
	/// <returns>An array of the corresponding <see cref="Color"/> values</returns>
	public static Color[] CmykArrayToRgbWithStreams(CmykColor[] from, Stream cmykIccProfileStream, Stream rgbIccProfileStream)
	{
		double[] cmykComponents = new double[4];
		double[] rgbComponents = new double[3];
		Color[] to = new Color[from.Length];

		const double byteToDoubleNormalizer = 255.0d;
		ColorTransformPipeline colorManagement = new ColorTransformPipeline(cmykIccProfileStream, rgbIccProfileStream);
		for (int t = 0; t < from.Length; t++)
		{
			long fromValue = from[t].ToValue();
			cmykComponents[0] = ((fromValue >> 24) & 0xFF) / byteToDoubleNormalizer;
			cmykComponents[1] = ((fromValue >> 16) & 0xFF) / byteToDoubleNormalizer;
			cmykComponents[2] = ((fromValue >> 8) & 0xFF) / byteToDoubleNormalizer;
			cmykComponents[3] = ((fromValue) & 0xFF) / byteToDoubleNormalizer;

			colorManagement.Transform(cmykComponents, rgbComponents);

			to[t] = Color.FromArgb((byte)(rgbComponents[0] * 255), (byte)(rgbComponents[1] * 255), (byte)(rgbComponents[2] * 255));
		}

		return to;
	}

	/// <summary>
	/// Performs conversion from the array of <see cref="Color"/> values to the array of the corresponding <see cref="CmykColor"/> values
	/// </summary>
	/// <param name="from">An array of <see cref="Color"/> values to convert from</param>
	/// <param name="rgbIccProfileStream"><see cref="Stream"/> with an ICC profile for Rgb color space</param>
	/// <param name="cmykIccProfileStream"><see cref="Stream"/> with an ICC profile for Cmyk color space</param>
	/// <returns>An array of the corresponding <see cref="CmykColor"/> values</returns>
	public static CmykColor[] ColorArrayToCmykWithStreams(Color[] from, Stream rgbIccProfileStream, Stream cmykIccProfileStream)
	{
		double[] rgbComponents = new double[3];
		double[] cmykComponents = new double[4];
		CmykColor[] to = new CmykColor[from.Length];

		const double byteToDoubleNormalizer = 255.0d;
		const double doubleToByteNormalizer = 255.0;
		ColorTransformPipeline colorManagement = new ColorTransformPipeline(rgbIccProfileStream, cmykIccProfileStream);
		for (int t = 0; t < from.Length; t++)
		{
			long fromValue = from[t].ToArgb();
			rgbComponents[0] = ((fromValue >> 16) & 0xFF) / byteToDoubleNormalizer;
			rgbComponents[1] = ((fromValue >> 8) & 0xFF) / byteToDoubleNormalizer;
			rgbComponents[2] = ((fromValue) & 0xFF) / byteToDoubleNormalizer;

			colorManagement.Transform(rgbComponents, cmykComponents);


			to[t] = CmykColor.FromParams(
				(byte)(doubleToByteNormalizer * cmykComponents[0]),
				(byte)(doubleToByteNormalizer * cmykComponents[1]),
				(byte)(doubleToByteNormalizer * cmykComponents[2]),
				(byte)(doubleToByteNormalizer * cmykComponents[3])
			);
		}

		return to;
	}

	/// <summary>
	/// Performs conversion from the array of <see cref="Color"/> values to the array of the corresponding <see cref="CmykColor"/> values
	/// </summary>
	/// <param name="from">An array of <see cref="Color"/> values to convert from</param>
	/// <returns>An array of the corresponding <see cref="CmykColor"/> values</returns>
	public static CmykColor[] ColorArrayToCmykDefault(Color[] from)
	{
		return ColorArrayToCmykWithStreams(from, EmbeddedResourceLoader.OpenResourceSource().Stream, EmbeddedResourceLoader.OpenEmbeddedSource().Stream);
	}

	/// <summary>
	/// Performs conversion from a <see cref="Color"/> value to the corresponding <see cref="CmykColor"/> value using the built-in ICC profiles
	/// </summary>
	/// <param name="from">A <see cref="Color"/> value to convert from</param>
	/// <returns>A resulting <see cref="CmykColor"/> converted from the <see cref="Color"/></returns>
	public static CmykColor ColorToCmykDefault(Color from)
	{
		return ColorToCmykWithStreams(from, EmbeddedResourceLoader.OpenResourceSource().Stream, EmbeddedResourceLoader.OpenEmbeddedSource().Stream);
	}

	/// <summary>
	/// Performs conversion from a <see cref="Color"/> value to the corresponding <see cref="CmykColor"/> value using the specified ICC profiles
	/// </summary>
	/// <param name="from">A <see cref="Color"/> value to convert from</param>
	/// <param name="rgbIccProfileStream"><see cref="Stream"/> with an ICC profile for Rgb color space</param>
	/// <param name="cmykIccProfileStream"><see cref="Stream"/> with an ICC profile for Cmyk color space</param>
	/// <returns>A resulting <see cref="CmykColor"/> converted from the <see cref="Color"/></returns>
	public static CmykColor ColorToCmykWithStreams(Color from, Stream rgbIccProfileStream, Stream cmykIccProfileStream)
	{
		double[] rgbComponents = new double[3];
		double[] cmykComponents = new double[4];

		const double byteToDoubleNormalizer = 255.0d;
		const double doubleToByteNormalizer = 255.0;

		ColorTransformPipeline colorManagement = new ColorTransformPipeline(rgbIccProfileStream, cmykIccProfileStream);
		int fromValue = from.ToArgb();
		rgbComponents[0] = ((fromValue >> 16) & 0xFF) / byteToDoubleNormalizer;
		rgbComponents[1] = ((fromValue >> 8) & 0xFF) / byteToDoubleNormalizer;
		rgbComponents[2] = ((fromValue) & 0xFF) / byteToDoubleNormalizer;

		colorManagement.Transform(rgbComponents, cmykComponents);


		return CmykColor.FromParams(
			(byte)(doubleToByteNormalizer * cmykComponents[0]),
			(byte)(doubleToByteNormalizer * cmykComponents[1]),
			(byte)(doubleToByteNormalizer * cmykComponents[2]),
			(byte)(doubleToByteNormalizer * cmykComponents[3])
		);
	}
}
