/// <summary>
/// Holds one header name and value read from JSON. Parse reads property names until ReadString
/// returns null and fills the two fields from the matching properties. On any other name it rewinds
/// with ResetToValueStart and stops, keeping what it has read so far. A repeated name overwrites
/// the earlier value.
/// </summary>
internal sealed class HeaderField
{
    private string headerName;
    private string headerValue;

    public HeaderField()
    {
    }

    internal static HeaderField Parse(JsonReader reader)
    {
        HeaderField result = new HeaderField();
        for (string text = reader.ReadString(); text != null; text = reader.ReadString())
        {
            if (text == StringTable.cgza(1247144043))
            {
                result.SetHeaderName(reader.ReadStringProperty());
            }
            else if (text == StringTable.cgza(1247167625))
            {
                result.SetHeaderValue(reader.ReadStringProperty());
            }
            else
            {
                reader.ResetToValueStart();
                return result;
            }
        }
        return result;
    }

    internal string GetHeaderName()
    {
        return this.headerName;
    }

    private void SetHeaderName(string value)
    {
        this.headerName = value;
    }

    internal string GetHeaderValue()
    {
        return this.headerValue;
    }

    private void SetHeaderValue(string value)
    {
        this.headerValue = value;
    }
}
