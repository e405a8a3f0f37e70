/// <summary>
/// Marks the state's record buffer visible and installs a new collection handler on its current
/// element: a CloneableCollection on an EntityCollection4 when the buffer is a MapEditor, otherwise
/// a ClonableCollection on an ObjectGroupState. Byte 105 serves as both marker and name, and no
/// value is written.
/// </summary>
internal sealed class KeywordedStyle : RecordBase4
{
    public override void Accept(IDocumentState state)
    {
        IRecordBuffer buffer = (IRecordBuffer)state;
        buffer.SetVisible(true);
        if (buffer is MapEditor)
        {
            ((EntityCollection4)buffer.GetCurrent()).SetHandler(new CloneableCollection());
            return;
        }
        ((ObjectGroupState)buffer.GetCurrent()).SetHandler(new ClonableCollection());
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(105);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        writer.WriteByte(105);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
    }
}
