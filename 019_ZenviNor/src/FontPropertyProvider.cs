/*
 * Exposes a style's font-related CSS values as typed objects. Each getter looks up one CssProperty
 * through helpers inherited from StyleBase and wraps the raw result in its own type, so callers
 * never parse the stored value. Create binds a new provider to a ComponentRegistry.
 */
using System.Collections.Generic;

internal sealed partial class FontPropertyProvider : StyleBase
{
    internal static FontPropertyProvider Create(ComponentRegistry model)
    {
        ComponentRegistry abs = model;
        FontPropertyProvider result = new FontPropertyProvider(abs);
        return result;
    }

    public IList<string> GetFontFamilies()
    {
        // The family value is wrapped in StringListEntity, and its names come back as a list.
        IList<string> result = StringListEntity.Create(this.dpqs(CssProperty.FontFamily)).GetNames();
        return result;
    }

    public SessionState2 GetFontSize()
    {
        SessionState2 result = SessionState2.Create(this.dpqs(CssProperty.FontSize));
        return result;
    }

    public CssLength GetFontSizeAdjust()
    {
        CssLength result = this.dpqv(CssProperty.FontSizeAdjust);
        return result;
    }

    public FontVariantAlternatesBuilder GetFontStyle()
    {
        // Unlike the other getters, the style value comes from dpqr, which takes no property key.
        FontVariantAlternatesBuilder result = FontVariantAlternatesBuilder.Create(this.dpqr());
        return result;
    }

    public ValueWrapper5 GetFontWeight()
    {
        ValueWrapper5 result = ValueWrapper5.Create(this.dpqs(CssProperty.FontWeight));
        return result;
    }

    public SpecialTypeHandle GetFontLanguage()
    {
        SpecialTypeHandle result = SpecialTypeHandle.Create(this.dpqs(CssProperty.FontLanguageOverride));
        return result;
    }
}
