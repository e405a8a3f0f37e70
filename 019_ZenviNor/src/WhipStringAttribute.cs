/// <summary>
/// Reads a string label after the base attribute fields. It throws unless the reader's current
/// token is ExtendedAscii, then passes the data reader to reader.WriteTo.
/// </summary>
internal sealed class WhipStringAttribute : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipAttribute
{
    private string label;

    public string GetLabel()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }

    internal override void ReadFields(WhipReader reader, IWhipDataReader data)
    {
        base.ReadFields(reader, data);
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923368732));
        }
        SetLabel(data.ReadString(256, false));
        reader.WriteTo(data);
    }
}
