/// <summary>
/// Adds a signed offset to a uint and rounds odd values up to even, so 7 gives 8.
/// </summary>
internal static class OffsetMath
{
	public static uint AddOffset(uint value, int offset)
	{
		long num = value + offset;
		return (uint)num;
	}

	public static uint AlignToEven(uint value)
	{
		uint num = value & 1u;
		if (num > 0)
		{
			return value + (2 - num);
		}
		return value;
	}
}
