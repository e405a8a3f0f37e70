/// <summary>
/// Splits a packed int into a whole part above the low four bits and a sixteenths part in those
/// bits, and caches both parts and their float sum.
/// </summary>
internal sealed class LineWeight2 : RecordBase7
{
	private int packed;
	private int major;
	private int minor;
	private float value;

	internal LineWeight2(int packedValue)
	{
		SetPacked(packedValue);
	}

	internal int GetPacked()
	{
		return packed;
	}

	internal void SetPacked(int packedValue)
	{
		packed = packedValue;
		// Example: a packed value of 37 (0x25) gives major 2 and minor 5, so value is 2 + 5/16 =
		// 2.3125.
		major = packed >> 4;
		minor = packed & 15;
		value = (float)(major + minor / 16d);
	}

	internal int GetMajor()
	{
		return major;
	}

	/// <summary>
	/// Only value is recomputed here; packed keeps its old number, so after this call it may no
	/// longer match major and minor.
	/// </summary>
	internal void SetMajor(int majorValue)
	{
		major = majorValue;
		value = (float)(major + minor / 16d);
	}

	internal int GetMinor()
	{
		return minor;
	}

	internal void SetMinor(int minorValue)
	{
		minor = minorValue;
		value = (float)(major + minor / 16d);
	}

	internal float GetValue()
	{
		return value;
	}

	protected bool EqualsCore(LineWeight2 other)
	{
		// Value is left out because it is derived from major and minor.
		return packed == other.packed && major == other.major && minor == other.minor;
	}

	public override bool Equals(object comparedObj)
	{
		if (comparedObj == null)
			return false;

		if (ReferenceEquals(this, comparedObj))
			return true;

		if (comparedObj.GetType() != GetType())
			return false;

		return EqualsCore((LineWeight2)comparedObj);
	}

	public override int GetHashCode()
	{
		return (packed * 397 ^ major) * 397 ^ minor;
	}
}
