/// <summary>
/// Reserved-keyword set whose constructor appends twelve words, each read from the string table, to
/// the Keywords collection inherited from ReservedKeywords.
/// </summary>
internal class BlockBase : ReservedKeywords
{
	public BlockBase()
	{
		Keywords.AddRange(new string[]
		{
			StringTable.GetString(1522937477),
			StringTable.GetString(1522926272),
			StringTable.GetString(1522562996),
			StringTable.GetString(1522562962),
			StringTable.GetString(1522690880),
			StringTable.GetString(1522562946),
			StringTable.GetString(1522562683),
			StringTable.GetString(1522562643),
			StringTable.GetString(1522562597),
			StringTable.GetString(1523535187),
			StringTable.GetString(1522562638),
			StringTable.GetString(1522562977)
		});
	}
}
