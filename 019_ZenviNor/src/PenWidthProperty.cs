/// <summary>
/// Keeps the holder for the pen-width print command. WriteValue stores a holder only when its
/// payload is PrintCommand.PenWidth. Accept reads that holder as a float and sets it on the current
/// record of the state, which must be an IRecordBuffer. WriteMarker writes the holder followed by
/// the byte 122, the code that GetName formats.
/// </summary>
internal sealed class PenWidthProperty : RecordBase4
{
    private ElementHolder2 penWidth;

    public override void Accept(IDocumentState state)
    {
        if (penWidth != null)
        {
            float value = RecordBase4.GetFloat(penWidth);
            ((IRecordBuffer)state).GetCurrent().SetPenWidth(value);
        }
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(122);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(penWidth, writer);
        writer.WriteByte(122);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
        // A holder for any other command is ignored, and the stored one is kept.
        if (holder.GetPayload() == PrintCommand.PenWidth)
        {
            penWidth = holder;
        }
    }

    public ElementHolder2 GetPenWidth()
    {
        return penWidth;
    }

    public void SetPenWidth(ElementHolder2 value)
    {
        penWidth = value;
    }
}
