/// <summary>
/// Record holding one font-header-length attribute. When visited, it hands its data bytes to the
/// picture's raster image. When serialized, it writes that attribute followed by marker byte 80.
/// </summary>
internal sealed class FontHeaderRecord : RecordBase4
{
    private ElementHolder2 fontHeader;

    public override void Accept(IDocumentState picture)
    {
        if (GetData() != null)
        {
            picture.GetRasterImage().LoadData(GetData());
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(80);
    }
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(fontHeader, writer);
        writer.WriteByte(80);
    }
    /// <summary>
    /// Only a FontHeaderLength attribute is kept; other payloads are ignored and a repeat replaces
    /// the earlier one.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 attribute)
    {
        if (attribute.GetPayload() == PrintCommand.FontHeaderLength)
        {
            fontHeader = attribute;
        }
    }
    public ElementHolder2 GetFontHeader()
    {
        return fontHeader;
    }
    public void SetFontHeader(ElementHolder2 value)
    {
        fontHeader = value;
    }
}
