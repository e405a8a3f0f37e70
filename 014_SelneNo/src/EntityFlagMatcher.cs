/// <summary>
/// Tests a node against a bit mask. If the low 32 bits are all set, every node matches; otherwise
/// bits 0–11 each select one NodeKind2, so mask 4 matches only a Kind3 parent.
/// </summary>
internal static class EntityFlagMatcher
{
	private const long AllEntities = 0xFFFFFFFFL;

	private static readonly NodeKind2[] KindsByBit =
	{
		NodeKind2.Kind1,
		NodeKind2.Kind2,
		NodeKind2.Kind3,
		NodeKind2.Kind4,
		NodeKind2.Kind5,
		NodeKind2.Kind6,
		NodeKind2.Kind7,
		NodeKind2.Kind8,
		NodeKind2.Kind9,
		NodeKind2.Kind10,
		NodeKind2.Kind11,
		NodeKind2.Kind12
	};

	internal static bool MatchesEntityFlags(IConfigNode a, long b)
	{
		if ((b & AllEntities) == AllEntities)
		{
			return true;
		}
		for (int bit = 0; bit < KindsByBit.Length; bit++)
		{
			long mask = 1L << bit;
			if ((b & mask) == mask && a.GetParent() == KindsByBit[bit])
			{
				return true;
			}
		}
		return false;
	}
}
