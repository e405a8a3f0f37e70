using System;

/// <summary>
///     Four 8-bit channels combined into a single integer.
/// </summary>
internal struct PackedColor
{
	private readonly int packedValue;
	/// <summary>
	///     Create a color from a 32bit signed integer
	/// </summary>
	/// <param name="argb">The packed channels.</param>
	private PackedColor(int argb)
	{
		packedValue = argb;
	}

	/// <summary>
	///     Get the lowest byte
	/// </summary>
	public byte LowByte()
	{
		// The cast keeps only the lowest 8 bits.
		return (byte)packedValue;
	}
	/// <summary>
	///     Get the second byte
	/// </summary>
	public byte SecondByte()
	{
		// The unsigned shift keeps the sign bit from spreading in from the top before the cast to
		// byte.
		return (byte)(packedValue >>> 8);
	}

	/// <summary>
	///     Get the third byte
	/// </summary>
	public byte ThirdByte()
	{
		return (byte)(packedValue >>> 16);
	}

	/// <summary>
	///     Get the highest byte
	/// </summary>
	public byte HighByte()
	{
		return (byte)(packedValue >>> 24);
	}
	/// <summary>
	/// Create a color from a 32bit packed value.
	/// </summary>
	/// <param name="argb">The 32 bit packed value to create from</param>
	/// <returns>The newly create color</returns>
	public static PackedColor FromPacked(int argb)
	{
		return new PackedColor(argb);
	}

	/// <summary>
	///     Create a color from four component values
	/// </summary>
	/// <param name="b">lowest channel portion</param>
	/// <param name="g">second channel portion</param>
	/// <param name="r">third channel portion</param>
	/// <param name="a">highest channel portion</param>
	public static PackedColor FromComponents(int b, int g, int r, int a)
	{
		PackedColor.ValidateByte(b, ResourceStrings.GetString(-1405629805));
		PackedColor.ValidateByte(g, ResourceStrings.GetString(-1405629786));
		PackedColor.ValidateByte(r, ResourceStrings.GetString(-1405629784));
		PackedColor.ValidateByte(a, ResourceStrings.GetString(-1405629763));
		return new PackedColor(PackedColor.Combine((byte)b, (byte)g, (byte)r, (byte)a));
	}

	/// <summary>
	///     Create a color from the four bytes of a packed value
	/// </summary>
	/// <param name="argb">The packed value</param>
	public static PackedColor FromArgbToCmyk(int argb)
	{
		// Each byte goes in by position, highest first, and is handed to ConvertToCmyk as c, m, y
		// and k.
		return PackedColor.ConvertToCmyk((argb >> 24) & 0xff, (argb >> 16) & 0xff, (argb >> 8) & 0xff, argb & 0xff);
	}
	/// <summary>
	///     Create a color from component c, m, y, k values
	/// </summary>
	/// <param name="c">cyan channel portion</param>
	/// <param name="m">magenta channel portion</param>
	/// <param name="y">yellow channel portion</param>
	/// <param name="k">black channel portion</param>
	public static PackedColor ConvertToCmyk(int c, int m, int y, int k)
	{
		PackedColor.ValidateByte(c, ResourceStrings.GetString(-1405664451));
		PackedColor.ValidateByte(m, ResourceStrings.GetString(-1405629872));
		PackedColor.ValidateByte(y, ResourceStrings.GetString(-1405629850));
		PackedColor.ValidateByte(k, ResourceStrings.GetString(-1405629846));
		// The level is 255 minus the largest of k, y and m; if those three are 0, 0 and 0 the
		// level is 255.
		int level = Math.Min(
			Math.Min(255 - k, 255 - y), 255 - m);
		// A level of 255 would divide by zero below, so the other channels are set to zero
		// instead.
		if (level < 255)
		{
			// With m = 100 and level = 55: 255 × (255 − 100 − 55) / 200 = 127.
			int b = (255 * (255 - m - level)) / (255 - level);
			int g = (255 * (255 - y - level)) / (255 - level);
			int r = (255 * (255 - k - level)) / (255 - level);
			return PackedColor.FromComponents(b, g, r, level);
		}
		else
		{
			return PackedColor.FromComponents(0, 0, 0, level);
		}
	}

	/// <summary>
	/// Obtain the 32bit packed value for this color
	/// </summary>
	/// <returns>The 32bit packed value</returns>
	public int ToPacked()
	{
		return packedValue;
	}
	/// <summary>
	/// Alpha is always 255; each of the other channels is (255 − channel) × (255 − high byte) /
	/// 255, placing the lowest byte at bits 16 to 23.
	/// </summary>
	public int ToArgb()
	{
		return unchecked((int)0xff000000)
			| (((255 - this.LowByte()) * (255 - this.HighByte())) / 255) << 16
			| (((255 - this.SecondByte()) * (255 - this.HighByte())) / 255) << 8
			| (((255 - this.ThirdByte()) * (255 - this.HighByte())) / 255);
	}

	/// <summary>
	/// Combine four bytes into an int.
	/// </summary>
	/// <param name="low">The lowest order byte in the int</param>
	/// <param name="second">The second lowest order byte in the int</param>
	/// <param name="third">The second highest order byte in the int</param>
	/// <param name="high">The highest order byte in the int</param>
	/// <returns>An int represent the combination of the 4 bytes</returns>
	private static int Combine(byte low, byte second, byte third, byte high)
	{
		// Byte operands become non-negative ints before shifting, so a high byte over 127 makes
		// the result negative without any sign spreading in.
		return (low
			| (second << 8)
			| (third << 16)
			| (high << 24));
	}

	/// <summary>
	/// Validate a number as a byte
	/// </summary>
	/// <param name="value">The number to validate</param>
	/// <param name="name">The name of the parameter</param>
	private static void ValidateByte(int value, string name)
	{
		// Checks the range 0 to 255 before the casts to byte, which would otherwise wrap values
		// silently.
		if (value < 0 || value > 255)
		{
			throw new ArgumentException(
				string.Format(ResourceStrings.GetString(-1405782181), name, value));
		}
	}
}
