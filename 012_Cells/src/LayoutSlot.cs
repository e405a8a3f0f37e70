/// <summary>
/// Plain field record for a slot tied to a DataTable2 owner; level starts at 1.
/// </summary>
internal sealed class LayoutSlot
{
	internal int index;
	internal DataTable2 owner;
	internal string label;
	internal int level;
	internal int count;
	internal bool isSelected;

	internal LayoutSlot()
	{
		level = 1;
	}

	internal bool IsMatch( LayoutSlot other )
	{
		return false;
	}
}
