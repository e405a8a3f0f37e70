/*
 * A colour value stored as a string built from red, green and blue, which AppendTo writes after a
 * '#'.
 */
using System.Text;

internal sealed class RgbColor2 : ValueKind3
{
	private readonly string hexString;

	internal RgbColor2(string hexString)
		: base(ElementKind.Color, hexString)
	{
		this.hexString = hexString;
	}

	internal static RgbColor2 FromColor(ColorValue2 color)
	{
		return FromArgb(color.dick());
	}

	/// <summary>
	/// Only the low 24 bits are used: 0x80FF8000 gives blue 0x00, green 0x80 and red 0xFF, and the
	/// 0x80 in the top byte is dropped. Masking each part with 0xFF also removes the sign bits kept
	/// by the shift.
	/// </summary>
	internal static RgbColor2 FromArgb(int argb)
	{
		int blue = argb & 0xFF;
		argb >>= 8;
		int green = argb & 0xFF;
		argb >>= 8;
		return FromRgb(argb & 0xFF, green, blue);
	}

	internal static RgbColor2 FromRgb(int red, int green, int blue)
	{
		return new RgbColor2(NumberFormatter3.dxhc(red & 0xFF) + NumberFormatter3.dxhc(green & 0xFF) + NumberFormatter3.dxhc(blue & 0xFF));
	}

	internal override void AppendTo(StringBuilder builder)
	{
		builder.Append('#');
		builder.Append(HexString());
	}

	internal override ColorValue2 ToColor()
	{
		return wlj.etyk(HexString());
	}

	internal string HexString()
	{
		return hexString;
	}

	/// <summary>
	/// Compares the stored strings ordinally and casts other to RgbColor2 without a check, so
	/// another ValueKind3 type throws InvalidCastException.
	/// </summary>
	protected override bool IsSameAs(ValueKind3 other)
	{
		return HexString() == ((RgbColor2)other).HexString();
	}
}
