/*
 * Wraps a TextShapingBase owner set once at construction. ApplyProperty forwards to the owner's
 * font cache, and GetStyle returns its font source.
 */
using System;

internal abstract class ScopedContextBase
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly TextShapingBase owner;
    protected ScopedContextBase(TextShapingBase owner)
        : base()
    {
        this.owner = owner;
    }

    public void ApplyProperty(LogLevel level, System.String value)
    {
        owner.UpdateFontCache(level, value);
    }

    public TextShapingBase GetContext()
    {
        return owner;
    }

    public IndentedXmlWriter GetStyle()
    {
        return owner.GetFontSource();
    }
}
