/// <summary>
/// Binary record carrying a text value. Its body length comes from MeasureUnicodeString and its
/// body is written with WriteLengthPrefixedUnicode, so both helpers must agree on the encoded size.
/// </summary>
[StringValueAttribute]
internal sealed class StringPropertyRecord : BinaryRecord
{
    private string text;

    public StringPropertyRecord()
    {
        Level = 1045;
    }

    public override int GetBodyLength()
    {
        return PsdStreamHelper.MeasureUnicodeString(GetText());
    }

    public override int GetFlags()
    {
        return 5;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    protected override void WriteBody(ZenviNor.StreamContainer stream)
    {
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, GetText());
    }
}
