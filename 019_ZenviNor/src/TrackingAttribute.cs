/// <summary>
/// Handles the record with marker byte 66. It carries no value. On Accept it tells the visitor's
/// record buffer to commit, and it writes only the marker byte.
/// </summary>
internal sealed class TrackingAttribute : RecordBase4
{
    public override void Accept(IDocumentState visitor)
    {
        ((IRecordBuffer)visitor).Commit2();
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(66);
    }

    public override void WriteMarker(ExtendedBinaryWriter sw)
    {
        sw.WriteByte(66);
    }

    protected internal override void WriteValue(ElementHolder2 item)
    {
    }
}
