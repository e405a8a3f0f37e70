/// <summary>
/// Record named and marked by code 87; it writes no value, and accepting a state closes that state
/// as a record buffer.
/// </summary>
internal sealed class DefaultRenderer : RecordBase4
{
	protected internal override void WriteValue(ElementHolder2 holder)
	{
	}

	public override void Accept(IDocumentState state)
	{
		((IRecordBuffer)state).Close();
	}

	public override string Name()
	{
		return RecordBase4.ToHexString(87);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		writer.WriteByte(87);
	}
}
