/// <summary>
/// Wraps the two FontFile5 inputs in a new FontMerger, returned as IDiffEngine.
/// </summary>
internal static class RangeFactory
{
	public static IDiffEngine CreateRange(FontFile5 first, FontFile5 second)
	{
		return new FontMerger(first, second);
	}
}
