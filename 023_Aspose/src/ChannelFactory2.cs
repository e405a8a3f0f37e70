/// <summary>
/// Builds one channel per item of the record, placing each ShortChannel at the same index as its
/// item. Every item must report FieldType.UShort and be a ShortFieldEntry. A UShort item of another
/// class throws ProcessingException2, and any other field type throws DecodeException, which stops
/// the loop at that item.
/// </summary>
internal sealed class ChannelFactory2 : FlaggingStepBase
{
	internal ChannelFactory2(RecordBase record, ChannelOptions options) : base(record, options)
	{
	}

	protected override void BuildChannels()
	{
		this.channels = new ChannelSlot[record.GetItems().Count];
		checked
		{
			for (int i = 0; i < record.GetItems().Count; i++)
			{
				bool flag = record.GetItems()[i].GetFieldType() == FieldType.UShort;
				if (flag)
				{
					ShortFieldEntry entry = record.GetItems()[i] as ShortFieldEntry;
					bool flag2 = entry == null;
					if (flag2)
					{
						throw new ProcessingException2(string.Format(ResourceCache.Lookup(596729880), record.GetKind()));
					}
					this.channels[i] = new ShortChannel(entry, record);
				}
				else
				{
					throw new DecodeException(string.Format(ResourceCache.Lookup(596729964), record.GetKind(), record.GetItems()[i].GetFieldType()));
				}
			}
		}
	}
}
