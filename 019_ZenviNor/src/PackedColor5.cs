/// <summary>
/// Color held as separate red, green, blue and reserved bytes, plus a packed ARGB int that each
/// channel setter keeps in step by clearing and refilling that channel's byte. The reserved byte
/// lives only in its own field and never enters the packed value.
/// </summary>
internal sealed class PackedColor5 : ShallowCloneable
{
	private byte red;

	private byte green;

	private byte blue;

	private byte reserved;

	/// <summary>
	/// Starts with the top byte fully set and all color bytes zero; the channel setters never touch
	/// that top byte.
	/// </summary>
	private int argb = -16777216;

	internal PackedColor5()
	{
	}

	internal PackedColor5(byte a, byte b, byte c)
	{
		SetRed(a);
		SetGreen(b);
		SetBlue(c);
	}

	public PackedColor5(int a)
	{
		// The top byte is forced on before unpacking, so 0x123456 stores red 0x12, green 0x34 and
		// blue 0x56.
		SetArgb(-16777216 | a);
	}

	public byte GetRed()
	{
		return red;
	}

	public void SetRed(byte a)
	{
		red = a;
		// The mask clears bits 16 to 23, so the new red byte replaces the old one instead of
		// merging with it.
		argb &= -16711681;
		argb |= a << 16;
	}

	public byte GetGreen()
	{
		return green;
	}

	public void SetGreen(byte a)
	{
		green = a;
		argb &= -65281;
		argb |= a << 8;
	}

	public byte GetBlue()
	{
		return blue;
	}

	public void SetBlue(byte a)
	{
		blue = a;
		argb &= -256;
		argb |= a;
	}

	public int GetArgb()
	{
		return argb;
	}

	public void SetArgb(int a)
	{
		// Only the low three bytes are split into channels; the top byte is kept only in argb.
		blue = (byte)a;
		green = (byte)(a >> 8);
		red = (byte)(a >> 16);
		argb = a;
	}

	internal byte GetReserved()
	{
		return reserved;
	}

	internal void SetReserved(byte a)
	{
		reserved = a;
	}

	public Color2 ToColor()
	{
		return Color2.FromArgb(argb);
	}

	public override string ToString()
	{
		string text = ResourceStrings2.GetString(-922805354);
		object[] args = new object[4]
		{
			red,
			green,
			blue,
			reserved
		};
		return string.Format(text, args);
	}

	protected bool ValueEquals(PackedColor5 a)
	{
		if (red == a.red && green == a.green)
		{
			if (blue == a.blue && reserved == a.reserved)
			{
				return argb == a.argb;
			}
		}
		return false;
	}

	public override bool Equals(object a)
	{
		if (a == null)
		{
			return false;
		}
		if ((object)this == a)
		{
			return true;
		}
		// Requires exactly the same runtime type, not just a compatible one.
		if (a.GetType() != GetType())
		{
			return false;
		}
		return ValueEquals((PackedColor5)a);
	}

	public override int GetHashCode()
	{
		int hashCode = red.GetHashCode() * 397;
		hashCode = (hashCode ^ green.GetHashCode()) * 397;
		return ((hashCode ^ blue.GetHashCode()) * 397 ^ reserved.GetHashCode()) * 397 ^ argb;
	}
}
