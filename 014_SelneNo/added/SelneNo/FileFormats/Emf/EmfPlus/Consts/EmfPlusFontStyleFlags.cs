namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ font styles, as the EMF+ format gives them.
    /// </summary>
    [System.Flags]
    public enum EmfPlusFontStyleFlags
    {
        FontStyleBold = 0x01,
        FontStyleItalic = 0x02,
        FontStyleUnderline = 0x04,
        FontStyleStrikeout = 0x08
    }
}
