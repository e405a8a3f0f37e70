/// <summary>
/// Handles the record tied to code 97, which GetName renders as hex and WriteMarker writes as one
/// byte. Accept flushes the state, which must be an IRecordBuffer.
/// </summary>
internal sealed class KeywordElementHandler : RecordBase4
{
    protected internal override void WriteValue(ElementHolder2 holder)
    {
    }

    public override void Accept(IDocumentState state)
    {
        ((IRecordBuffer)state).Flush();
    }

    public override string GetName()
    {
        return ToHexString(97);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        writer.WriteByte(97);
    }
}
