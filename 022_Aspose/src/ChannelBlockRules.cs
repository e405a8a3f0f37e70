/// <summary>
/// Builds one child iterator for each item in the record, in the same order as the items. Every
/// item must be on channel index 2 and must be a ResourceBlock2, which is then wrapped in a
/// ResourceBlockIterator. A wrong item type throws DecodeException, and any other channel index
/// throws ChannelDataException, so one bad item stops setup for the whole record.
/// </summary>
internal sealed class ChannelBlockRules : DirtyFlaggingBase
{
	internal ChannelBlockRules(RecordBase2 item, ItemOwner owner)
		: base(item, owner)
	{
	}

	protected override void InitializeRules()
	{
		children = new IIterator[record.GetItems().Count];
		for (int i = 0; i < record.GetItems().Count; i++)
		{
			if (record.GetItems()[i].GetChannelIndex() == 2)
			{
				if (!(record.GetItems()[i] is ResourceBlock2 resourceBlock))
				{
					throw new DecodeException(string.Format(StringTable.DecodeString(2109590347L), record.GetKind()));
				}
				children[i] = new ResourceBlockIterator(resourceBlock, record);
			}
			else
			{
				throw new ChannelDataException(string.Format(StringTable.DecodeString(2109590167L), record.GetKind(), record.GetItems()[i].GetChannelIndex()));
			}
		}
	}
}
