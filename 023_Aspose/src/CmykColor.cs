using System;
using System.IO;

/// <summary>
/// A struct representing a CMYK color quad.
/// </summary>
[Serializable]
internal struct CmykColor
{
	/// <summary>
	/// An empty color quad.
	/// </summary>
	private static readonly CmykColor empty;

	/// <summary>
	/// A flag indicating that the color quad is set.
	/// </summary>
	private readonly bool isSet;

	/// <summary>
	/// The color quad value.
	/// </summary>
	private readonly long value;

	/// <summary>
	/// Static constructor
	/// </summary>
	static CmykColor()
	{
		// The default value has isSet false, which keeps Empty2 apart from FromCmyk(0, 0, 0, 0).
		// That colour is set and not empty.
		CmykColor.empty = default(CmykColor);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CmykColor"/> struct.
	/// </summary>
	/// <param name="value">The color quad value.</param>
	private CmykColor(long value)
	{
		this.value = value;
		this.isSet = true;
	}

	/// <summary>
	/// Returns an empty color quad.
	/// </summary>
	public static CmykColor Empty2()
	{
		return CmykColor.empty;
	}

	/// <summary>
	/// Gets the cyan color value.
	/// </summary>
	public byte Cyan()
	{
		// Packed layout: cyan in bits 24 to 31, magenta 16 to 23, yellow 8 to 15, black 0 to 7.
		return (byte)(this.value >> 24);
	}

	/// <summary>
	/// Gets the magenta color value.
	/// </summary>
	public byte Magenta()
	{
		return (byte)(this.value >> 16);
	}

	/// <summary>
	/// Gets the yellow color value.
	/// </summary>
	public byte Yellow()
	{
		return (byte)(this.value >> 8);
	}

	/// <summary>
	/// Gets the black color value.
	/// </summary>
	public byte Black()
	{
		return (byte)this.value;
	}

	/// <summary>
	/// Gets a value indicating whether the color quad has no values set.
	/// </summary>
	public bool IsEmpty()
	{
		return !this.isSet;
	}

	/// <summary>
	/// Creates a new instance of the <see cref="CmykColor"/> struct.
	/// </summary>
	/// <param name="cyan">The cyan color component.</param>
	/// <param name="magenta">The magenta color component.</param>
	/// <param name="yellow">The yellow color component.</param>
	/// <param name="black">The black color component.</param>
	public static CmykColor FromCmyk(int cyan, int magenta, int yellow, int black)
	{
		CmykColor.ValidateComponent(cyan, "cyan");
		CmykColor.ValidateComponent(magenta, "magenta");
		CmykColor.ValidateComponent(yellow, "yellow");
		CmykColor.ValidateComponent(black, "black");

		// Checking every component against 0 to 255 first keeps the shifted bytes in Pack from
		// overlapping.
		return new CmykColor(CmykColor.Pack(cyan, magenta, yellow, black));
	}

	/// <summary>
	/// Converts the source RGB colors buffer to CMYK colors buffer.
	/// </summary>
	/// <param name="source">The source RGB colors buffer.</param>
	/// <returns>The destination CMYK colors buffer.</returns>
	public static CmykColor[] FromRgbArray(int[] source)
	{
		var result = new CmykColor[source.Length];
		for (var i = 0; i < source.Length; i++)
		{
			// The source int holds red in the low byte, green in bits 8 to 15 and blue in bits 16
			// to 23. Higher bits are ignored.
			int r = source[i] & 0xFF,
				g = (source[i] >> 8) & 0xFF,
				b = (source[i] >> 16) & 0xFF;
			// min is the black level, 255 minus the largest channel.
			int min = Math.Min(Math.Min(255 - r, 255 - g), 255 - b);

			// min of 255 means pure black; that case is handled separately because 255 - min would
			// be a zero divisor.
			if (min < 255)
			{
				// Grey 128, 128, 128 gives min = 127, and each of the three components is 255 * 0
				// / 128 = 0, so the result is (0, 0, 0, 127).
				int newC = 255 * (255 - b - min) / (255 - min),
					newM = 255 * (255 - g - min) / (255 - min),
					newY = 255 * (255 - r - min) / (255 - min);
				result[i] = FromCmyk(newC, newM, newY, min);
			}
			else
			{
				result[i] = FromCmyk(0, 0, 0, min);
			}
		}

		return result;
	}

	/// <summary>
	/// Converts from CMYK colors buffer to RGB colors buffer.
	/// </summary>
	/// <param name="colors">The CMYK colors buffer.</param>
	/// <returns>The RGB colors buffer.</returns>
	public static Color2[] ToRgbArray(CmykColor[] colors)
	{
		Color2[] destination = new Color2[colors.Length];
		for (int i = 0; i < colors.Length; i++)
		{
			// Integer division truncates: C = 0 and K = 127 give 255 * 128 / 255 = 128.
			int red = (255 - colors[i].Cyan()) * (255 - colors[i].Black()) / 255;
			int green = (255 - colors[i].Magenta()) * (255 - colors[i].Black()) / 255;
			int blue = (255 - colors[i].Yellow()) * (255 - colors[i].Black()) / 255;

			destination[i] = Color2.FromRgb(red, green, blue);
		}

		return destination;
	}

	/// <summary>
	/// Converts the source CMYK colors buffer to internal pixel format buffer.
	/// </summary>
	/// <param name="source">The source CMYK colors buffer.</param>
	/// <returns>The internal pixel format buffer.</returns>
	public static int[] ToArgbArray(CmykColor[] source)
	{
		int[] destination = new int[source.Length];
		for (int i = 0; i < source.Length; i++)
		{
			int red = (255 - source[i].Cyan()) * (255 - source[i].Black()) / 255;
			int green = (255 - source[i].Magenta()) * (255 - source[i].Black()) / 255;
			int blue = (255 - source[i].Yellow()) * (255 - source[i].Black()) / 255;
			// 255 goes in the top byte, followed by red, green and blue. The unchecked cast keeps
			// the low 32 bits, so every result is a negative int.
			destination[i] = unchecked((int)CmykColor.Pack(255, red, green, blue));
		}

		return destination;
	}

	/// <summary>
	/// Converts source <see cref="int"/> value to <see cref="CmykColor"/>
	/// </summary>
	/// <param name="rgb">source color</param>
	/// <returns>The CMYK value.</returns>
	public static CmykColor FromArgb(int rgb)
	{
		int r = rgb & 0xFF,
			g = (rgb >> 8) & 0xFF,
			b = (rgb >> 16) & 0xFF;
		int min = Math.Min(Math.Min(255 - r, 255 - g), 255 - b);

		// Same rule as FromRgbArray: a min of 255 yields (0, 0, 0, 255) without dividing.
		if (min < 255)
		{
			int newC = 255 * (255 - b - min) / (255 - min),
				newM = 255 * (255 - g - min) / (255 - min),
				newY = 255 * (255 - r - min) / (255 - min);
			return FromCmyk(newC, newM, newY, min);
		}

		return FromCmyk(0, 0, 0, min);
	}

	/// <summary>
	/// Converts from CMYK color to RGB color.
	/// </summary>
	/// <param name="color">The CMYK color.</param>
	/// <returns>The RGB color.</returns>
	public static Color2 ToRgb(CmykColor color)
	{
		return Color2.FromRgb((255 - color.Cyan()) * (255 - color.Black()) / 255,
			(255 - color.Magenta()) * (255 - color.Black()) / 255,
			(255 - color.Yellow()) * (255 - color.Black()) / 255);
	}

	/// <summary>
	/// Converts from CMYK colors buffer to RGB colors buffer using default ICC profiles
	/// </summary>
	/// <param name="colors">The CMYK colors buffer.</param>
	/// <returns>The RGB colors buffer.</returns>
	public static Color2[] ToRgbArrayWithDefaultProfiles(CmykColor[] colors)
	{
		return CmykColor.ConvertArrayWithProfiles(colors, ColorProfileResources.LoadDefaultProfile().kbv(), ColorProfileResources.LoadAlternateProfile().kbv());
	}

	/// <summary>
	/// Converts from CMYK color to RGB color using default ICC profiles
	/// </summary>
	/// <param name="color">The CMYK color.</param>
	/// <returns>The RGB color.</returns>
	public static Color2 ToRgbWithDefaultProfiles(CmykColor color)
	{
		return CmykColor.ConvertWithProfiles(color, ColorProfileResources.LoadDefaultProfile().kbv(), ColorProfileResources.LoadAlternateProfile().kbv());
	}

	/// <summary>
	/// Converts from CMYK colors buffer to RGB colors buffer using ICC profiles streams.
	/// </summary>
	/// <param name="colors">The CMYK colors buffer.</param>
	/// <param name="cmykProfileStream">the source CMYK profile stream</param>
	/// <param name="rgbProfileStream">the destination RGB profile stream.</param>
	/// <returns>The RGB colors buffer.</returns>
	public static Color2[] ConvertArrayWithProfiles(CmykColor[] colors, Stream cmykProfileStream, Stream rgbProfileStream)
	{
		// One transform and two scratch buffers serve every colour in the array; the buffers are
		// overwritten on each pass.
		ColorTransform transform = new ColorTransform(cmykProfileStream, rgbProfileStream);
		double[] sRgb = new double[3];
		double[] cmyk = new double[4];

		var result = new Color2[colors.Length];

		for (int i = 0; i < colors.Length; i++)
		{
			long packed = colors[i].GetPacked();

			// Each component is scaled from 0..255 to 0.0..1.0 before the profile transform.
			cmyk[0] = ((packed >> 24) & 0xff) / 255.0;
			cmyk[1] = ((packed >> 16) & 0xff) / 255.0;
			cmyk[2] = ((packed >> 8) & 0xff) / 255.0;
			cmyk[3] = (packed & 0xff) / 255.0;

			// apply the ICC profiles
			transform.d(cmyk, sRgb);

			// The cast to byte truncates, so 0.5 * 255 = 127.5 becomes 127.
			result[i] = Color2.FromRgb((byte)(sRgb[0] * 255), (byte)(sRgb[1] * 255), (byte)(sRgb[2] * 255));
		}

		return result;
	}

	/// <summary>
	/// Converts from CMYK color to RGB color using ICC profiles streams.
	/// </summary>
	/// <param name="color">The CMYK color.</param>
	/// <param name="cmykProfileStream">the source CMYK profile stream</param>
	/// <param name="rgbProfileStream">the destination RGB profile stream.</param>
	/// <returns>The RGB color.</returns>
	public static Color2 ConvertWithProfiles(CmykColor color, Stream cmykProfileStream, Stream rgbProfileStream)
	{
		ColorTransform transform = new ColorTransform(cmykProfileStream, rgbProfileStream);
		double[] sRgb = new double[3];
		double[] cmyk = new double[4];

		long packed = color.GetPacked();
		cmyk[0] = ((packed >> 24) & 0xff) / 255.0;
		cmyk[1] = ((packed >> 16) & 0xff) / 255.0;
		cmyk[2] = ((packed >> 8) & 0xff) / 255.0;
		cmyk[3] = (packed & 0xff) / 255.0;

		transform.d(cmyk, sRgb);
		return Color2.FromRgb((byte)(sRgb[0] * 255), (byte)(sRgb[1] * 255), (byte)(sRgb[2] * 255));
	}

	/// <summary>
	/// Returns a hash code for the current object.
	/// </summary>
	/// <returns>A hash code for the current object.</returns>
	public override int GetHashCode()
	{
		// Both fields feed the hash, matching Equals.
		return this.value.GetHashCode() ^ this.isSet.GetHashCode();
	}

	/// <summary>
	/// Determines whether the specified object is equal to the current object.
	/// </summary>
	/// <param name="obj">The object to compare with the current object.</param>
	/// <returns><c>true</c> if the specified <see cref="object"/> is equal to the current object; otherwise, <c>false</c>.</returns>
	public override bool Equals(object obj)
	{
		// ValueType.Equals compares both fields, so an empty quad never equals a set quad of value
		// 0.
		return base.Equals(obj);
	}

	/// <summary>
	/// Gets the color quad value.
	/// </summary>
	public long GetPacked()
	{
		return this.value;
	}

	/// <summary>
	/// Validates the color component.
	/// </summary>
	/// <param name="colorComponent">The color component to validate.</param>
	/// <param name="argumentName">The name of the color parameter.</param>
	private static void ValidateComponent(int colorComponent, string argumentName)
	{
		// The bounds are inclusive: 0 and 255 pass, while -1 and 256 throw.
		if (colorComponent < 0 || colorComponent > 255)
		{
			throw new ArgumentOutOfRangeException("The value of the color component must be between 0 and 255.");
		}
	}

	/// <summary>
	/// Returns the color quad value.
	/// </summary>
	/// <param name="cyan">The cyan color component.</param>
	/// <param name="magenta">The magenta color component.</param>
	/// <param name="yellow">The yellow color component.</param>
	/// <param name="black">The black color component.</param>
	private static long Pack(int cyan, int magenta, int yellow, int black)
	{
		// cyan << 24 can turn the int negative. The mask widens it to long and keeps only the low
		// 32 bits, so the packed value never goes below 0.
		return ((cyan << 24) | (magenta << 16) | (yellow << 8) | black) & 0xffffffff;
	}
}
