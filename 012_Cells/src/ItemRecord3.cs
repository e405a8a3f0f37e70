internal sealed class ItemRecord3
{
	internal bool flag;
	internal string title;
	internal string label;
	internal string tooltip;
	internal string description;
	internal int index = -1;
	internal int priority;
	internal string sourceId;
	internal string targetId;
	internal string notes;
	internal bool isHidden;
	internal bool isLocked;
	internal ItemRecord3()
	{
	}
	internal ItemRecord3(bool value)
	{
	}
	internal void CopySourceFrom(ItemRecord3 source, CopyContext context, bool option)
	{
		sourceId = source.sourceId;
	}
}
