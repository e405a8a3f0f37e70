/// <summary>
/// Parses the table tagged "name": three 16-bit header fields, then that many records, whose string
/// data is located through an offset counted from the table start.
/// </summary>
internal sealed class LookupTable : SizedRecordCodec
{
	private ushort format;

	private ushort recordCount;

	private ushort offset;

	private OpenTypeNameRecord[] records;

	private ushort flags;

	public ushort Format()
	{
		return format;
	}

	private void SetFormat(ushort value)
	{
		format = value;
	}

	public ushort RecordCount()
	{
		return recordCount;
	}

	private void SetRecordCount(ushort value)
	{
		recordCount = value;
	}

	public ushort Offset()
	{
		return offset;
	}

	private void SetOffset(ushort value)
	{
		offset = value;
	}

	public OpenTypeNameRecord[] Records()
	{
		return records;
	}

	private void SetRecords(OpenTypeNameRecord[] value)
	{
		records = value;
	}

	public ushort Flags()
	{
		return flags;
	}

	private void SetFlags(ushort value)
	{
		flags = value;
	}

	public override string GetRecordType()
	{
		return "name";
	}

	public override void WriteRecordBody(TrueTypeReader reader)
	{
		// Captured before the header because the offset is relative to the table start; start 1000
		// and offset 54 place the strings at 1054.
		long start = reader.GetPosition();
		SetFormat(reader.ReadUInt16());
		SetRecordCount(reader.ReadUInt16());
		SetOffset(reader.ReadUInt16());
		long stringOffset = start + Offset();
		// A record count of zero leaves an empty array.
		OpenTypeNameRecord[] items = new OpenTypeNameRecord[RecordCount()];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = OpenTypeNameRecord.ReadFrom(reader);
		}
		// The string area position is applied to the records only after every record has been
		// read.
		EncodedPayload.ApplyOffsetAll(stringOffset, items, reader);
		SetRecords(items);
	}
}
