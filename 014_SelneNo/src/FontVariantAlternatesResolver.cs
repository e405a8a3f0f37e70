/// <summary>
/// Reads the FontVariantAlternates value from the rules given at creation and wraps it in a new
/// FontVariantAlternatesHolder on each call.
/// </summary>
internal sealed class FontVariantAlternatesResolver : StyleResolverBase {
    private FontVariantAlternatesResolver(CssPropertyRules rules) : base(rules)
    {
    }

    internal static FontVariantAlternatesResolver Create(CssPropertyRules rules)
    {
        return new FontVariantAlternatesResolver(rules);
    }

    public FontVariantAlternatesHolder ResolveAlternates()
    {
        return FontVariantAlternatesHolder.Create(GetPropertyValue(CssProperty2.FontVariantAlternates));
    }
}
