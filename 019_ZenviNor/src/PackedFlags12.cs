/// <summary>
/// Packs an enabled flag, a six-bit category and two four-bit display fields into one int, so
/// equality, hashing and the formatted text all come from that single value. Bit 0 is the enabled
/// flag, bits 2 to 7 hold the category, and bits 8 to 11 and 12 to 15 hold the two display fields.
/// </summary>
internal sealed class PackedFlags12 : RecordBase2
{
	private int bits;

	internal int GetRawBits()
	{
		return this.bits;
	}

	internal void SetRawBits(int value)
	{
		this.bits = value;
	}

	public bool IsEnabled()
	{
		return (this.bits & 1) == 1;
	}

	public void SetEnabled(bool value)
	{
		if (value)
		{
			this.bits |= 1;
		}
		else
		{
			this.SetRawBits(this.GetRawBits() & 65534);
		}
	}

	public byte GetCategory()
	{
		// Category 5 is stored as 20 (5 << 2); masking with 252 and shifting right by 2 gives back
		// 5.
		return (byte)((this.bits & 252) >> 2);
	}

	public void SetCategory(byte value)
	{
		int num = (int)value;
		num <<= 2;
		this.bits &= -253;
		// Masking after the shift keeps six bits only, so 70 becomes 280 & 252 = 24 and reads back
		// as 6.
		num &= 252;
		this.bits |= num;
	}

	public NibblePair2 GetDisplayInfo()
	{
		int num = this.bits >> 8 & 255;
		NibblePair2 result = new NibblePair2();
		// Bits 8 to 11 go to the high-nibble setter and bits 12 to 15 to the low-nibble one,
		// matching where SetDisplayInfo writes them.
		int num2 = num & 15;
		int num3 = num >> 4 & 15;
		result.SetHighNibble((PathPointType)num2);
		result.SetLowNibble((PathPointFlags)num3);
		return result;
	}

	public void SetDisplayInfo(NibblePair2 value)
	{
		int num = (int)value.LowNibble();
		num <<= 4;
		num |= (int)value.HighNibble();
		num <<= 8;
		this.bits &= 2147418367;
		this.bits |= num;
	}

	public override string ToString()
	{
		string arg = ResourceStrings2.GetString(-923733999);
		object[] array = new object[4];
		array[0] = this.bits;
		int num = 1;
		bool flag = this.IsEnabled();
		array[num] = flag;
		int num2 = 2;
		byte b = this.GetCategory();
		array[num2] = b;
		array[3] = this.GetDisplayInfo();
		return string.Format(arg, array);
	}

	protected bool EqualsState(PackedFlags12 other)
	{
		return this.bits == other.bits;
	}

	public override bool Equals(object obj)
	{
		return obj != null && (this == obj || !(obj.GetType() != base.GetType()) && this.EqualsState((PackedFlags12)obj));
	}

	public override int GetHashCode()
	{
		return this.bits;
	}
}
