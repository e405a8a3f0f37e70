/// <summary>
/// Binds a TrueType font source to its header table, which is stored as given.
/// </summary>
internal sealed class TrueTypeFontEntry : FontDescriptor2
{
    private FontHeaderData fontHeader;

    public TrueTypeFontEntry(FontHeaderData table, StreamSource2 fontReader)
        : base(FontFormat.TTF, fontReader)
    {
        fontHeader = table;
    }

    ///<summary>Gets a reference to a source table.</summary>
    ///<value>A reference to a source table.</value>
    public FontHeaderData GetFontHeader()
    {
        return fontHeader;
    }
}
