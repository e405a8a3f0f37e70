/// <summary>
/// Keeps the low 16 bits in an unchecked context, so 65537 becomes 1.
/// </summary>
internal static class ShortConverter
{
	internal static ShortCode ToShortCode(int value)
	{
		return (ShortCode) (short) value;
	}
}
