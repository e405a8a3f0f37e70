/// <summary>
/// Holds two 256-entry ushort tables that the constructor creates zero-filled.
/// </summary>
internal sealed class LookupTables
{
	internal ushort[] primaryTable;

	internal ushort[] secondaryTable;

	public LookupTables()
	{
		primaryTable = new ushort[256];
		secondaryTable = new ushort[256];
	}
}
