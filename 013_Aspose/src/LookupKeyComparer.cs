/// <summary>
/// Compares two ColorFormat values: equal under == gives true, one null gives false; otherwise
/// color space, component count and component bit arrays (via ArrayChunking.ArraysEqual) must all
/// match.
/// </summary>
[MarkerAttribute2]
internal static class LookupKeyComparer
{
	[MarkerAttribute2]
	public static bool AreEqual(ColorFormat left, ColorFormat right)
	{
		if (left == right)
		{
			return true;
		}
		if (left == null || right == null)
		{
			return false;
		}
		return left.GetColorSpace() == right.GetColorSpace() && left.GetComponentCount() == right.GetComponentCount() && ArrayChunking.ArraysEqual<int>(left.GetComponentBits(), right.GetComponentBits());
	}
}
