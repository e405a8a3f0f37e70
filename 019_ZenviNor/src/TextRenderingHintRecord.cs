/// <summary>
/// Represents the set-text-rendering-hint record, tagged when constructed. The hint lives in the
/// low byte, so ReadHint and WriteHint cast through byte. ToString appends the hint after the base
/// text, and the record reports a body size of zero.
/// </summary>
internal sealed class TextRenderingHintRecord : RecordBase5
{
    internal TextRenderingHintRecord()
    {
        SetTag(EmfPlusRecordType.EmfPlusSetTextRenderingHint);
    }

    internal TextRenderingMode ReadHint()
    {
        byte value = GetLowByte();
        TextRenderingMode textRenderingType = (TextRenderingMode)value;
        return textRenderingType;
    }

    internal void WriteHint(TextRenderingMode textRenderingHint)
    {
        SetLowByte((byte)textRenderingHint);
    }

    public override string ToString()
    {
        return string.Format("{0}|{1}", base.ToString(), ReadHint());
    }

    internal override int GetBodySize()
    {
        return 0;
    }
}
