/// <summary>
/// Adds the low bit to odd values, so 7 becomes 8 and -3 becomes -2, while even values pass through
/// unchanged.
/// </summary>
internal static class EvenRounder
{
	public static int RoundUpToEven(int value)
	{
		return value + (value & 1);
	}
}
