/// <summary>
/// Record holding one element holder, kept only when its payload equals
/// PrintCommand.AllObjectTypes. Accept sets the handle of the buffer's current item from that
/// holder's integer value. WriteMarker writes the holder and then byte 146, the same value GetName
/// shows in hex.
/// </summary>
internal sealed class AllObjectsRecord : RecordBase4
{
    private ElementHolder2 entry;

    public override void Accept(IDocumentState state)
    {
        IRecordBuffer buffer = (IRecordBuffer)state;
        if (entry != null)
        {
            ObjectHandle2 handle = (ObjectHandle2)RecordBase4.GetInt(entry);
            buffer.GetCurrent().SetHandle(handle);
        }
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(146);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(entry, writer);
        writer.WriteByte(146);
    }

    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.AllObjectTypes)
        {
            entry = value;
        }
    }

    public ElementHolder2 GetEntry()
    {
        return entry;
    }

    public void SetEntry(ElementHolder2 value)
    {
        entry = value;
    }
}
