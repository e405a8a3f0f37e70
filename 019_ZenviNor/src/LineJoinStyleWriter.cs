/// <summary>
/// Keeps a line-join element only when its payload is the line-join command. Accept maps that
/// element's integer through OffsetTables and sets the result on the state's current entry; it does
/// nothing when no element is kept. WriteMarker writes the element, then byte 114.
/// </summary>
internal sealed class LineJoinStyleWriter : RecordBase4
{
	private ElementHolder2 lineJoin;

	public override void Accept(IDocumentState state)
	{
		if (lineJoin != null)
		{
			EncodedName name = OffsetTables.ToOffsetKind(RecordBase4.GetInt(lineJoin));
			((IRecordBuffer)state).GetCurrent().SetLineJoin(name);
		}
	}

	public override string GetName()
	{
		return RecordBase4.ToHexString(114);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		RecordBase4.WriteObject(lineJoin, writer);
		writer.WriteByte(114);
	}

	protected internal override void WriteValue(ElementHolder2 holder)
	{
		if (holder.GetPayload() == PrintCommand.LineJoinStyle)
		{
			lineJoin = holder;
		}
	}

	public ElementHolder2 GetLineJoin()
	{
		return lineJoin;
	}

	public void SetLineJoin(ElementHolder2 holder)
	{
		lineJoin = holder;
	}
}
