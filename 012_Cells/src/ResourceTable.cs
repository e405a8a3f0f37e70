/// <summary>
/// Reads a table at the record's offset: a 16-bit type, a 16-bit entry count and a 32-bit entry
/// size. Each entry then starts at offset+8+i*size and holds two bytes plus payloadLength bytes, so
/// with size 6, entry 2 starts at offset+20. A null record gives zero fields and no entries.
/// </summary>
internal sealed class ResourceTable
{
	internal readonly ushort Type;

	internal readonly short EntryCount;

	internal readonly int EntrySize;

	internal readonly PackedHeader2[] Entries;

	internal ResourceTable(BigEndianReader reader, TableRecord record, int payloadLength)
	{
		if (record == null)
		{
			Type = 0;
			EntryCount = 0;
			EntrySize = 0;
			Entries = null;
			return;
		}
		reader.GetBaseStream().Position = record.GetOffset();
		Type = reader.ReadUInt16();
		EntryCount = reader.ReadInt16();
		EntrySize = reader.ReadInt32();
		Entries = new PackedHeader2[EntryCount];
		for (int i = 0; i < EntryCount; i++)
		{
			reader.GetBaseStream().Position = record.GetOffset() + 8 + i * EntrySize;
			PackedHeader2 entry = default(PackedHeader2);
			entry.SetPrimary(reader.ReadByte());
			entry.SetSecondary(reader.ReadByte());
			entry.SetPayload(reader.ReadBytes(payloadLength));
			Entries[i] = entry;
		}
	}
}
