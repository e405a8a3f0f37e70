/// <summary>
/// Returns true only when each entry's center lies within the other's low-to-high range, widened by
/// 2 on both sides.
/// </summary>
internal static class BoundsHelper
{
	public static bool BoxesOverlap(EntryNodeValue first, EntryNodeValue second)
	{
		return first.Center() >= second.Low() - 2f && first.Center() <= second.High() + 2f && second.Center() >= first.Low() - 2f && second.Center() <= first.High() + 2f;
	}
}
