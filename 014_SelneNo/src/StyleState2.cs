/*
 * Holds a text style's parent font, fill, outline and style index as plain fields with getters and
 * setters. Nothing is validated, and each field stays null or zero until it is set.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class StyleState2
{
    private TextFont parent;
    private CdrFill fill;
    private CdrOutline outline;
    private int styleIndex;
    public StyleState2()
    {
    }
    public TextFont GetParent()
    {
        return parent;
    }
    public void SetParent(TextFont value)
    {
        parent = value;
    }
    public CdrFill GetFill()
    {
        return fill;
    }
    public void SetFill(CdrFill value)
    {
        fill = value;
    }
    public CdrOutline GetOutline()
    {
        return outline;
    }
    public void SetOutline(CdrOutline value)
    {
        outline = value;
    }
    public int GetStyleIndex()
    {
        return styleIndex;
    }
    public void SetStyleIndex(int value)
    {
        styleIndex = value;
    }
}
