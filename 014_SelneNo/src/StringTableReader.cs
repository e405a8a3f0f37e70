/// <summary>
/// Parses resource 1054: a big-endian count, then for each entry two big-endian ints and a Unicode
/// string whose encoded size moves the offset on.
/// </summary>
[Tag]
internal sealed class StringTableReader : ChannelInfoBase
{
	public int GetTypeId()
	{
		return 1054;
	}

	public PsdResource Deserialize(byte[] data)
	{
		int num=4;
		NamedRecordTable table=new NamedRecordTable();
		table.Count = ByteOrderConverter.ReadInt32BigEndian(data, 0);
		// Each entry takes at least 8 bytes, which caps the count. A zero or negative count skips
		// both the array allocation and the loop.
		if (table.Count > (data.Length - num) / 8)
		{
			throw new System.ArgumentOutOfRangeException(nameof(data));
		}
		if (table.Count > 0)
		{
			table.Longs = new int[table.Count];
			table.Ids = new int[table.Count];
			table.Texts = new string[table.Count];
		}
		for (int i=0; i < table.Count; i++)
		{
			table.Longs[i] = ByteOrderConverter.ReadInt32BigEndian(data,num);
			num += 4;
			table.Ids[i] = ByteOrderConverter.ReadInt32BigEndian(data,num);
			num += 4;
			table.Texts[i] = PsdIoHelpers.ReadSwappedUnicodeAt(data,num);
			num += PsdIoHelpers.GetUnicodeStringSize(table.Texts[i]);
		}
		return table;
	}
}
