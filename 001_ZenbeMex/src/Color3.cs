/*
 * Immutable four-channel 8-bit color value that can be built from separate channels, from a packed
 * 32-bit ARGB int or from another Color3, and packed back with ToArgb. Channels are read only
 * through the accessor methods, and the fields are hidden from the debugger.
 */
using System.Diagnostics;

internal struct Color3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte alpha;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte red;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte green;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte blue;

	public Color3(byte alpha, byte red, byte green, byte blue)
	{
		this.alpha = alpha;
		this.red = red;
		this.green = green;
		this.blue = blue;
	}

	/// <summary>
	/// The casts keep only the low 8 bits unless the code is compiled as checked, so 256 becomes 0
	/// and -1 becomes 255.
	/// </summary>
	public Color3(int alpha, int red, int green, int blue)
		: this((byte)alpha, (byte)red, (byte)green, (byte)blue)
	{
	}

	/// <summary>
	/// Alpha comes from bits 24-31 and blue from bits 0-7; for a value whose bits are 0x80FF0000
	/// this gives alpha 128, red 255, green 0 and blue 0. The mask also removes the sign bits from
	/// the shift.
	/// </summary>
	public Color3(int argb)
		: this(argb >> 24 & 0xFF, argb >> 16 & 0xFF, argb >> 8 & 0xFF, argb & 0xFF)
	{
	}

	public Color3(Color3 other)
		: this(other.Alpha(), other.Red(), other.Green(), other.Blue())
	{
	}

	public Color3(Color3 other, byte alpha)
		: this(alpha, other.Red(), other.Green(), other.Blue())
	{
	}

	/// <summary>
	/// True only for alpha 255 with all three color channels at 0.
	/// </summary>
	public bool IsAlphaOnly()
	{
		return Alpha() == byte.MaxValue && Red() == 0 && Green() == 0 && Blue() == 0;
	}

	public bool IsWhite()
	{
		return Alpha() == byte.MaxValue && Red() == byte.MaxValue && Green() == byte.MaxValue && Blue() == byte.MaxValue;
	}

	public byte Alpha()
	{
		return alpha;
	}

	public byte Red()
	{
		return red;
	}

	public byte Green()
	{
		return green;
	}

	public byte Blue()
	{
		return blue;
	}

	/// <summary>
	/// Inverse of the int constructor; an alpha of 128 or more sets the sign bit, so the result is
	/// negative.
	/// </summary>
	public int ToArgb()
	{
		return Alpha() << 24 | Red() << 16 | Green() << 8 | Blue();
	}
}
