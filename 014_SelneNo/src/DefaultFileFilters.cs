/// <summary>
/// Adds three strings from the string table to the inherited Items list when constructed.
/// </summary>
internal class DefaultFileFilters : BlockBase
{
	public DefaultFileFilters()
	{
		Items.AddRange(new string[3]
		{
			StringTable.GetString(1522560065),
			StringTable.GetString(1522560144),
			StringTable.GetString(1522560131)
		});
	}
}
