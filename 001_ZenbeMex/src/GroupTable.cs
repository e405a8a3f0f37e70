/// <summary>
/// Table of the predefined index groups.
/// </summary>
internal sealed class GroupTable : GroupTableBase
{
	internal GroupTable()
	{
		// Fixed index lists; each entry fills one slot of the base group arrays.
		PrimaryGroups[0] = new IndexList(new int[] { 3, 4, 5, 6, 25, 26 });
		PrimaryGroups[1] = new IndexList(new int[] { 17, 18, 19, 20, 21, 22 });
		SecondaryGroups[0] = new IndexList(new int[] { 28, 29, 30, 31 });
	}
}
