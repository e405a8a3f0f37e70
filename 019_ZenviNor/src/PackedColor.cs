/// <summary>
/// Keeps a color both as separate channel bytes and as a packed int: red in bits 0-7, green in bits
/// 8-15, blue in bits 16-23. Each channel setter patches its byte in the packed value. Alpha is
/// stored on its own and never enters the packed value.
/// </summary>
internal sealed class PackedColor : RecordBase7
{
	private byte alpha;

	private byte red;

	private byte green;

	private byte blue;

	private int argb;

	internal PackedColor(int rgbaValue)
	{
		argb = rgbaValue;
		red = (byte)rgbaValue;
		green = (byte)(rgbaValue >> 8);
		// Alpha starts at zero, and the input's top byte survives only in the packed value.
		blue = (byte)(rgbaValue >> 16);
	}

	internal byte GetAlpha()
	{
		return alpha;
	}

	internal void SetAlpha(byte value)
	{
		alpha = value;
	}

	internal byte GetRed()
	{
		return red;
	}

	internal void SetRed(byte value)
	{
		red = value;
		// -256 is 0xFFFFFF00, which clears the low byte. For example, 0x00112233 with red 0x44
		// becomes 0x00112244.
		argb &= -256;
		argb |= value;
	}

	internal byte GetGreen()
	{
		return green;
	}

	internal void SetGreen(byte value)
	{
		green = value;
		// -65281 is 0xFFFF00FF, which clears only the green byte before the shifted value is OR-ed
		// in.
		argb &= -65281;
		argb |= value << 8;
	}

	internal byte GetBlue()
	{
		return blue;
	}

	internal void SetBlue(byte value)
	{
		blue = value;
		// -16711681 is 0xFF00FFFF, which clears only the blue byte.
		argb &= -16711681;
		argb |= value << 16;
	}

	internal int GetArgb()
	{
		return argb;
	}

	protected bool EqualsCore(PackedColor other)
	{
		if (alpha == other.alpha && red == other.red && green == other.green && blue == other.blue)
		{
			return argb == other.argb;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return EqualsCore((PackedColor)obj);
	}

	public override int GetHashCode()
	{
		return (((alpha.GetHashCode() * 397 ^ red.GetHashCode()) * 397 ^ green.GetHashCode()) * 397 ^ blue.GetHashCode()) * 397 ^ argb;
	}
}
