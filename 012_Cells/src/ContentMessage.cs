/// <summary>
/// Holds one message decoded from a stream of tagged fields, where MergeFrom reads a length prefix
/// and then fills Header, Kind, LastItem and Items field by field until it reads field number 0.
/// </summary>
internal sealed class ContentMessage
{
	internal ChunkItem Header;

	internal ItemEntry CurrentItem;

	internal ItemKind4 Kind;

	internal ItemEntry LastItem;

	internal System.Collections.Generic.List<ItemEntry> Items;

	internal ContentMessage()
	{
		Items = new System.Collections.Generic.List<ItemEntry>();
	}

	internal ContentMessage MergeFrom(ByteReader2 a)
	{
		a.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = a.ReadTagWire();
			switch (token.fieldNumber)
			{
			default:
			{
				// Field 12 only replaces LastItem and is not added to Items, while each field 2 is
				// appended and also left in CurrentItem. Any other field number is passed to
				// SkipField.
				if (token.fieldNumber != 12)
				{
					break;
				}
				ItemEntry lastEntry = new ItemEntry();
				LastItem = lastEntry.sem(a);
				continue;
			}
			case 0:
				return this;
			case 1:
				Header = ChunkItem.bznm(a);
				continue;
			case 2:
			{
				ItemEntry entry = new ItemEntry();
				CurrentItem = entry.sem(a);
				Items.Add(CurrentItem);
				continue;
			}
			case 3:
				Kind = (ItemKind4)a.ReadEnum();
				continue;
			}
			a.SkipField(token.wireType);
		}
	}
}
