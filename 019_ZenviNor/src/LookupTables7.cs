/// <summary>
/// Static lookups that use a CellData value's integer as the index into name and index arrays. A
/// value outside an array's range throws IndexOutOfRangeException.
/// </summary>
internal sealed class LookupTables7
{
	private static string[] names;

	private static int[] indices;

	private static int[] altIndices;

	public static string LookupName(CellData cell)
	{
		return names[(int)cell];
	}

	public static int LookupIndex(CellData cell)
	{
		return indices[(int)cell];
	}

	public static int LookupIndex(CellData cell, bool useAlternate)
	{
		if (useAlternate)
		{
			return altIndices[(int)cell];
		}
		return indices[(int)cell];
	}

	public static int LookupAltIndex(CellData cell)
	{
		return altIndices[(int)cell];
	}
}
