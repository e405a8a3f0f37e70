/// <summary>
/// Carries an optional page-angle element. Visiting adds that angle to the current transform's
/// rotation and marks the record buffer visible. Writing emits the element followed by marker byte
/// 118, the same code that GetName renders as hex.
/// </summary>
internal sealed class PageRotation : RecordBase4
{
    private ElementHolder2 pageAngle;

    public override void Accept(IDocumentState visiter)
    {
        // The visitor must also implement IRecordBuffer, or this cast throws InvalidCastException.
        var record = (IRecordBuffer)visiter;
        if (this.pageAngle != null)
        {
            int angle = RecordBase4.GetInt(this.pageAngle);
            int rotation = record.GetCurrent().GetTransform().GetRotation() + angle;
            record.GetCurrent().GetTransform().SetRotation(rotation);
            record.SetVisible(true);
        }
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(118);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(this.pageAngle, writer);
        writer.WriteByte(118);
    }

    protected internal override void WriteValue(ElementHolder2 record)
    {
        // Only PageAngle payloads are kept, and a later one replaces an earlier one.
        if (record.GetPayload() == PrintCommand.PageAngle)
            this.pageAngle = record;
    }

    public ElementHolder2 GetPageAngle()
    {
        return this.pageAngle;
    }

    public void SetPageAngle(ElementHolder2 value)
    {
        this.pageAngle = value;
    }
}
