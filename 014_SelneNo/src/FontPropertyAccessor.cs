/*
 * Exposes font-related CSS properties of a rule set as typed values. Each getter reads one
 * property through the base class and wraps it in its value type, except GetFontStyle, which
 * builds its result from GetProvider(). Instances come only from Create, because the constructor
 * is private.
 */
using System.Collections.Generic;

internal sealed class FontPropertyAccessor : StyleResolverBase
{
    private FontPropertyAccessor(CssPropertyRules rules) : base(rules)
    {
    }
    internal static FontPropertyAccessor Create(CssPropertyRules rules)
    {
        return new FontPropertyAccessor(rules);
    }
    public IList<string> GetFontFamilies()
    {
        return abp.wkh(GetPropertyValue(CssProperty2.FontFamily)).wki();
    }
    public FontSizeValue GetFontSize()
    {
        return FontSizeValue.Create(GetPropertyValue(CssProperty2.FontSize));
    }
    public CssLength GetFontSizeAdjust()
    {
        return GetFont(CssProperty2.FontSizeAdjust);
    }
    public FontVariantAlternatesResolver GetFontStyle()
    {
        return FontVariantAlternatesResolver.Create(GetProvider());
    }
    public CountHolder GetFontWeight()
    {
        return CountHolder.Create(GetPropertyValue(CssProperty2.FontWeight));
    }
    public PaintSettingsInfo GetFontLanguageOverride()
    {
        return PaintSettingsInfo.Create(GetPropertyValue(CssProperty2.FontLanguageOverride));
    }
}
