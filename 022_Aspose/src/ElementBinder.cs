/*
 * Wraps each item of the source record in a RegionIterator as a child. If any item is not an
 * ImageRegionDescriptor, the record is rejected with a DecodeException naming its kind.
 */
using Aspose.PSD;

internal sealed class ElementBinder : DirtyFlaggingBase
{
	internal ElementBinder(RecordBase2 source, ItemOwner owner)
		: base(source, owner)
	{
	}

	protected override void InitializeRules()
	{
		children = new IIterator[record.GetItems().Count];
		for (int i = 0; i < record.GetItems().Count; i++)
		{
			ImageRegionDescriptor descriptor = record.GetItems()[i] as ImageRegionDescriptor;
			if (descriptor == null)
			{
				throw new DecodeException(string.Format(StringTable.DecodeString(2109590347), record.GetKind()));
			}
			children[i] = new RegionIterator(descriptor, record);
		}
	}
}
