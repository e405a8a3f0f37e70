/// <summary>
/// Builds one slot per record item, binding each item together with the record. Every item must be
/// a ChannelHandle; otherwise it throws with the record kind in the message, and slots stays only
/// partly filled.
/// </summary>
internal sealed class ChannelBinder : FlaggingStepBase
{
	internal ChannelBinder(RecordBase d, ChannelOptions v)
		: base(d, v)
	{
	}

	protected override void BindChannels()
	{
		this.slots = new ChannelSlot[record.GetItems().Count];
		for (int h = 0; h < record.GetItems().Count; h++)
		{
			ChannelHandle br = record.GetItems()[h] as ChannelHandle;
			if (br == null)
			{
				throw new ProcessingException2(string.Format(ResourceCache.Lookup(0x23916018), record.GetKind()));
			}
			this.slots[h] = new SlotBinding(br, record);
		}
	}
}
