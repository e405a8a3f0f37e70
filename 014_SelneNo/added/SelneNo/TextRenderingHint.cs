namespace SelneNo
{
    /// <summary>
    /// How text is rendered; the values are those of the GDI+ text rendering hints they are cast to.
    /// </summary>
    public enum TextRenderingHint
    {
        AntiAliasGridFit = 3,
        AntiAlias = 4
    }
}
