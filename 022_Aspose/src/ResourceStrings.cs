/// <summary>
/// Implements IFontNameTable by returning strings decoded from StringTable by fixed ids, enum
/// values rendered as numbers, and raw bytes read from embedded resources whose names are decoded
/// the same way. Several methods share an id and therefore return equal strings.
/// </summary>
internal sealed class ResourceStrings : IFontNameTable
{
    public ResourceStrings()
    {
    }


    /// <summary>
    /// The same id serves Label01, GetDesignerUrl, GetLicense and GetSampleText, so all four return
    /// equal strings.
    /// </summary>
    public string Label01()
    {
        return StringTable.DecodeString(2109497394);
    }


    public string Label02()
    {
        return StringTable.DecodeString(2109594440);
    }


    public string Label03()
    {
        return StringTable.DecodeString(2109654637);
    }


    public string GetFontName()
    {
        return StringTable.DecodeString(2109654428);
    }


    /// <summary>
    /// Shares its id with GetReserved and GetCompatibleFullName.
    /// </summary>
    public string GetFamilyName()
    {
        return StringTable.DecodeString(2109500516);
    }


    public string GetStyleName()
    {
        return StringTable.DecodeString(2109595161);
    }


    public string GetPostScriptName()
    {
        return StringTable.DecodeString(2109654408);
    }


    /// <summary>
    /// Shares its id with GetDescription and GetPreferredStyle.
    /// </summary>
    public string GetFullName()
    {
        return StringTable.DecodeString(2109635766);
    }


    public string GetCopyright()
    {
        return StringTable.DecodeString(2109654454);
    }


    public string GetTrademark()
    {
        return StringTable.DecodeString(2109654460);
    }


    public string GetManufacturer()
    {
        return StringTable.DecodeString(2109654440);
    }


    public string GetDesigner()
    {
        return StringTable.DecodeString(2109654484);
    }


    public string GetDescription()
    {
        return StringTable.DecodeString(2109635766);
    }


    /// <summary>
    /// Shares its id with GetPreferredFamily.
    /// </summary>
    public string GetVendorUrl()
    {
        return StringTable.DecodeString(2109654493);
    }


    public string GetDesignerUrl()
    {
        return StringTable.DecodeString(2109497394);
    }


    public string GetLicense()
    {
        return StringTable.DecodeString(2109497394);
    }


    public string GetLicenseUrl()
    {
        return StringTable.DecodeString(2109654473);
    }


    public string GetReserved()
    {
        return StringTable.DecodeString(2109500516);
    }


    public string GetPreferredFamily()
    {
        return StringTable.DecodeString(2109654493);
    }


    public string GetPreferredStyle()
    {
        return StringTable.DecodeString(2109635766);
    }


    public string GetCompatibleFullName()
    {
        return StringTable.DecodeString(2109500516);
    }


    public string GetSampleText()
    {
        return StringTable.DecodeString(2109497394);
    }


    public string GetPostScriptCidName()
    {
        return StringTable.DecodeString(2109654517);
    }


    public string GetWwsFamily()
    {
        return StringTable.DecodeString(2109654499);
    }


    /// <summary>
    /// Returns the enum's underlying integer as decimal text, with no lookup table; for example, a
    /// member with value 3 gives "3".
    /// </summary>
    public string GetNameByPlatform(ElementKind kind)
    {
        return ((int)kind).ToString();
    }


    /// <summary>
    /// Applies the same conversion as GetNameByPlatform to a ChannelKind.
    /// </summary>
    public string GetNameByLanguage(ChannelKind kind)
    {
        return ((int)kind).ToString();
    }


    /// <summary>
    /// Each ReadData method loads the embedded resource named by a decoded string through
    /// EmbeddedResourceReader.ReadAllBytes and returns its bytes.
    /// </summary>
    public byte[] ReadData01()
    {
        return EmbeddedResourceReader.ReadAllBytes(StringTable.DecodeString(2109654505));
    }


    public byte[] ReadData02()
    {
        return EmbeddedResourceReader.ReadAllBytes(StringTable.DecodeString(2109654323));
    }


    public byte[] ReadData03()
    {
        return EmbeddedResourceReader.ReadAllBytes(StringTable.DecodeString(2109654361));
    }
}
