/// <summary>
/// A record of kind Dg that adds two integer indexes, serialized as two 32-bit integers with the
/// primary first. Its inner count lives in the shared header rather than in these fields.
/// </summary>
internal sealed class ExtendedRecord : BaseRecord
{
	private int primaryIndex;

	private int secondaryIndex;

	internal ExtendedRecord()
		: base(RecordKind.Dg, 0)
	{
	}

	public override string ToString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.AppendFormat(StringTable.GetString(1247583601), base.ToString());
		stringBuilder.AppendFormat(StringTable.GetString(1247583583), primaryIndex, secondaryIndex);
		return stringBuilder.ToString();
	}

	internal int GetInnerCount()
	{
		// The count is read from and written to the header, so ReadFields and WriteFields do not
		// handle it.
		return GetHeader().GetCount();
	}

	internal void SetInnerCount(int value)
	{
		GetHeader().SetCount(value);
	}

	internal int GetPrimaryIndex()
	{
		return primaryIndex;
	}

	internal void SetPrimaryIndex(int value)
	{
		primaryIndex = value;
	}

	internal int GetSecondaryIndex()
	{
		return secondaryIndex;
	}

	internal void SetSecondaryIndex(int value)
	{
		secondaryIndex = value;
	}

	protected override void ReadFields(System.IO.BinaryReader reader)
	{
		// The read order must match WriteFields: primary, then secondary.
		primaryIndex = reader.ReadInt32();
		secondaryIndex = reader.ReadInt32();
	}

	protected override void WriteFields(BinaryWriterSink writer)
	{
		writer.WriteInt32(primaryIndex);
		writer.WriteInt32(secondaryIndex);
	}
}
