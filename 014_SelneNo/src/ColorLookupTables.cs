/// <summary>
/// Holds two 256-entry ushort tables, both zero-filled on construction.
/// </summary>
internal sealed class ColorLookupTables
{
	internal ushort[] forwardTable;

	internal ushort[] inverseTable = new ushort[256];

	public ColorLookupTables()
	{
		forwardTable = new ushort[256];
	}
}
