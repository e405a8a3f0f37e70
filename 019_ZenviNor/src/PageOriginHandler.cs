/// <summary>
/// Record for a page origin element. WriteValue keeps an element only if its payload is PageOrigin,
/// and Accept reads two floats from that element. Accept sets them as the origin on the current
/// state's coordinate adjuster and marks the buffer visible. WriteMarker writes the element
/// followed by the byte 117, the same code GetName reports in hex.
/// </summary>
internal sealed class PageOriginHandler : RecordBase4
{
    private ElementHolder2 _originCoordinateField;

    public override void Accept(IDocumentState graphics)
    {
        IRecordBuffer painter = (IRecordBuffer)graphics;
        if (_originCoordinateField != null)
        {
            // The first float is x and the second is y, so the pair must hold at least two values.
            var values = GetFloatPair(_originCoordinateField);
            float x = values[0];
            float y = values[1];
            painter.GetCurrent().GetCoordinateAdjuster().SetOrigin(new Offset2D(x, y));
            painter.SetVisible(true);
        }
    }

    public override string GetName() => ToHexString(117);

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        WriteObject(_originCoordinateField, writer);
        writer.WriteByte(117);
    }

    protected internal override void WriteValue(ElementHolder2 originDecoder)
    {
        if (originDecoder.GetPayload() == PrintCommand.PageOrigin)
        {
            _originCoordinateField = originDecoder;
        }
    }
    public ElementHolder2 GetPageOrigin()
    {
        return _originCoordinateField;
    }
    public void SetPageOrigin(ElementHolder2 value)
    {
        _originCoordinateField = value;
    }
}
