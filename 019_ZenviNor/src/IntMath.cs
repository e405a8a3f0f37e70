/// <summary>
/// An arithmetic shift by 31 gives -1 for negative input and 0 otherwise; GetSignum ORs in 1, so it
/// returns -1 or 1, and zero maps to 1.
/// </summary>
internal sealed class IntMath
{
	public static int GetSignMask(int value)
	{
		return value >> (((8) * sizeof(int) - 1));
	}

	public static int GetSignum(int value)
	{
		return (value >> (((8) * sizeof(int) - 1))) | (1);
	}
}
