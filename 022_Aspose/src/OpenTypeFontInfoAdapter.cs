internal sealed class OpenTypeFontInfoAdapter
{
    public OpenTypeFontInfoAdapter()
        : this( new global::Aspose.PSD.FontParsing.OpenType.Serialization.OpenTypeFontInfo() )
    {
    }

    internal OpenTypeFontInfoAdapter( global::Aspose.PSD.FontParsing.OpenType.Serialization.OpenTypeFontInfo info )
    {
        fontInfo = info;
    }

    public string GetFamilyName()
    {
        return fontInfo.FamilyName;
    }

    public void SetFamilyName( string value )
    {
        fontInfo.FamilyName = value;
    }

    public global::Aspose.PSD.FontStyle GetStyle()
    {
        return fontInfo.Style;
    }

    public void SetStyle( global::Aspose.PSD.FontStyle value )
    {
        fontInfo.Style = value;
    }

    public string GetPostScriptName()
    {
        return fontInfo.PostScriptName;
    }

    public string GetFullName()
    {
        return fontInfo.FullName;
    }

    public void SetFullName( string value )
    {
        fontInfo.FullName = value;
    }

    public string GetCopyright()
    {
        return fontInfo.Copyright;
    }

    /// <summary>
    /// Assigned once in the constructor and never replaced.
    /// </summary>
    private global::Aspose.PSD.FontParsing.OpenType.Serialization.OpenTypeFontInfo fontInfo;
}
