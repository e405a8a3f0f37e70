internal sealed partial class FontPropertySet : StyleSourceBase {
    /// <summary>
    /// Wraps the source in a new instance; no check is made on it here.
    /// </summary>
    internal static FontPropertySet Create(ColorResolverBase source) {
        return new FontPropertySet(source);
    }
    /// <summary>
    /// Passes the raw FontFamily value to ItemNameList and returns its names.
    /// </summary>
    public System.Collections.Generic.IList<string> FontFamilyList() {
        return ItemNameList.Create(GetValue(CssProperty.FontFamily)).GetNames();
    }
    public FontSizeData FontSizeValue() {
        return FontSizeData.Create(GetValue(CssProperty.FontSize));
    }
    /// <summary>
    /// Read through GetMetric as a length rather than as a raw value.
    /// </summary>
    public CssLength FontSizeAdjustValue() {
        return GetMetric(CssProperty.FontSizeAdjust);
    }
    /// <summary>
    /// Unlike its siblings, this builds from GetSource() instead of a single property value.
    /// </summary>
    public AlternatesFeatureProvider FontStyleValue() {
        return AlternatesFeatureProvider.Create(GetSource());
    }
    public FormatHeader2 FontWeightValue() {
        return FormatHeader2.Create(GetValue(CssProperty.FontWeight));
    }
    public PaintInfo FontLanguageValue() {
        return PaintInfo.Create(GetValue(CssProperty.FontLanguageOverride));
    }
}
