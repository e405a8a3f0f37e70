/// <summary>
/// Builds an array sized to gex's item count and puts an ItemCopier over each item at the same
/// index. It throws DecodeException for an item whose d() is not 1, and ProcessingException2 if an
/// item with d() of 1 is not a DirectoryEntry.
/// </summary>
internal sealed class ItemTableInitializer : FlaggingStepBase
{
	internal ItemTableInitializer(RecordBase record, ChannelOptions options) : base(record, options)
	{
	}
	protected override void CreateItems()
	{
		this.c = new ChannelSlot[gex.GetItems().Count];
		for (int i = 0; i < gex.GetItems().Count; i++)
		{
			if (gex.GetItems()[i].d() == 1)
			{
				DirectoryEntry entry = gex.GetItems()[i] as DirectoryEntry;
				if (entry == null)
				{
					throw new ProcessingException2(string.Format(ResourceCache.Lookup(596729880), gex.GetKind()));
				}
				this.c[i] = new ItemCopier(entry, gex);
			}
			else
			{
				throw new DecodeException(string.Format(ResourceCache.Lookup(596729964), gex.GetKind(), gex.GetItems()[i].d()));
			}
		}
	}
}
