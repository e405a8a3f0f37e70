/// <summary>
/// Keeps the holder for the character-angle print command. WriteValue stores a holder only when its
/// payload is PrintCommand.CharAngle. Accept reads that holder as a float and sets it on the
/// current record of the state, which must be an IRecordBuffer. WriteMarker writes the holder
/// followed by the byte 100, the code that GetName formats.
/// </summary>
internal sealed class CharAngleProperty : RecordBase4
{
    private ElementHolder2 charAngle;

    public override void Accept(IDocumentState state)
    {
        // With no stored holder, the state is left unchanged.
        if (charAngle != null)
        {
            float value = RecordBase4.GetFloat(charAngle);
            ((IRecordBuffer)state).GetCurrent().SetCharAngle(value);
        }
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(100);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(charAngle, writer);
        writer.WriteByte(100);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
        if (holder.GetPayload() == PrintCommand.CharAngle)
        {
            charAngle = holder;
        }
    }

    public ElementHolder2 GetCharAngle()
    {
        return charAngle;
    }

    public void SetCharAngle(ElementHolder2 value)
    {
        charAngle = value;
    }
}
