/// <summary>
/// Handles the record with marker byte 125, which carries a bold value. WriteValue keeps an item
/// only when its payload is CharBoldValue. Accept passes that value, as a float, to the visitor's
/// current state only when one has been set. WriteMarker writes the value first and the marker byte
/// after it.
/// </summary>
internal sealed class CharBoldAttribute : RecordBase4
{
    private ElementHolder2 boldValue;

    public override void Accept(IDocumentState visitor)
    {
        if (boldValue != null)
        {
            float value = RecordBase4.GetFloat(boldValue);
            ((IRecordBuffer)visitor).GetCurrent().SetBold(value);
        }
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(125);
    }

    public override void WriteMarker(ExtendedBinaryWriter sw)
    {
        RecordBase4.WriteObject(boldValue, sw);
        sw.WriteByte(125);
    }

    protected internal override void WriteValue(ElementHolder2 item)
    {
        if (item.GetPayload() == PrintCommand.CharBoldValue)
        {
            boldValue = item;
        }
    }

    public ElementHolder2 GetBoldValue()
    {
        return boldValue;
    }

    public void SetBoldValue(ElementHolder2 item)
    {
        boldValue = item;
    }
}
