/// <summary>
/// Reads an unsigned 16-bit header value and stores it as the record kind that GetRecordType
/// returns.
/// </summary>
internal sealed class EnumValueReader : ComponentBase2
{
	private RecordKind recordType;

	public EnumValueReader()
	{
	}

	protected override void ReadHeaderValue()
	{
		SetRecordType((RecordKind)GetReader().ReadUInt16());
	}

	public RecordKind GetRecordType()
	{
		return recordType;
	}

	private void SetRecordType(RecordKind value)
	{
		recordType = value;
	}
}
