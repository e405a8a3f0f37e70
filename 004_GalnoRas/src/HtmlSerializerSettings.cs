/// <summary>
/// Mutable bag of HTML serialization options exposed as get/set pairs with no validation. The
/// constructor fixes the quote styles. CreateDefault then switches on bold, italic, hidden and
/// underlined and sets the CSS rule. Copy duplicates every field through its accessors, and
/// ICloneable.Clone returns that copy.
/// </summary>
internal sealed class HtmlSerializerSettings : IStringAttributes, System.ICloneable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool isBold;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    string fontFamily;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool isItalic;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    string color;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool isUnderlined;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    string background;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool isHidden;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    string alternateText;

    /// <summary>
    /// Holds its type's default after the plain constructor; CreateDefault sets it to gno.bgwu.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    gno cssRule;

    /// <summary>
    /// Set to DoubleQuote by the constructor, while closingQuote is set to SingleQuote.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    GalnoRas.Editor.HtmlCss.Serialization.QuoteType openingQuote;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    GalnoRas.Editor.HtmlCss.Serialization.QuoteType closingQuote;

    /// <summary>
    /// Neither the constructor nor CreateDefault assigns this, so it keeps the enum's zero value
    /// until SetTagCase is called.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    GalnoRas.Editor.HtmlCss.Serialization.TagRenderingCase tagCase;

    /// <summary>
    /// Like isEmpty, this is false unless a caller sets it; CreateDefault leaves both untouched.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool isPreserved;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool isEmpty;

    internal HtmlSerializerSettings() {
        // Every instance, including those made by CreateDefault and Copy, starts with these two
        // quote styles; Copy then overwrites them with the source's values.
        SetOpeningQuote(GalnoRas.Editor.HtmlCss.Serialization.QuoteType.DoubleQuote);
        SetClosingQuote(GalnoRas.Editor.HtmlCss.Serialization.QuoteType.SingleQuote);
    }

    /// <summary>
    /// Only five fields change from the plain constructor's state: the four flags and the CSS rule.
    /// The string fields stay null, and tagCase, isPreserved and isEmpty keep their defaults.
    /// </summary>
    internal static HtmlSerializerSettings CreateDefault() {
        HtmlSerializerSettings result = new HtmlSerializerSettings();
        result.SetIsBold(true);
        result.SetIsItalic(true);
        result.SetIsHidden(true);
        result.SetIsUnderlined(true);
        result.SetCssRule(gno.bgwu);
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsBold() {
        return isBold;
    }

    public void SetIsBold(bool value) {
        isBold = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetFontFamily() {
        return fontFamily;
    }

    public void SetFontFamily(string value) {
        fontFamily = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsItalic() {
        return isItalic;
    }

    public void SetIsItalic(bool value) {
        isItalic = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetColor() {
        return color;
    }

    public void SetColor(string value) {
        color = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsUnderlined() {
        return isUnderlined;
    }

    public void SetIsUnderlined(bool value) {
        isUnderlined = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetBackground() {
        return background;
    }

    public void SetBackground(string value) {
        background = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsHidden() {
        return isHidden;
    }

    public void SetIsHidden(bool value) {
        isHidden = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetAlternateText() {
        return alternateText;
    }

    public void SetAlternateText(string value) {
        alternateText = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public gno GetCssRule() {
        return cssRule;
    }

    public void SetCssRule(gno value) {
        cssRule = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public GalnoRas.Editor.HtmlCss.Serialization.QuoteType GetOpeningQuote() {
        return openingQuote;
    }

    public void SetOpeningQuote(GalnoRas.Editor.HtmlCss.Serialization.QuoteType value) {
        openingQuote = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public GalnoRas.Editor.HtmlCss.Serialization.QuoteType GetClosingQuote() {
        return closingQuote;
    }

    public void SetClosingQuote(GalnoRas.Editor.HtmlCss.Serialization.QuoteType value) {
        closingQuote = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public GalnoRas.Editor.HtmlCss.Serialization.TagRenderingCase GetTagCase() {
        return tagCase;
    }

    public void SetTagCase(GalnoRas.Editor.HtmlCss.Serialization.TagRenderingCase value) {
        tagCase = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsPreserved() {
        return isPreserved;
    }

    public void SetIsPreserved(bool value) {
        isPreserved = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsEmpty() {
        return isEmpty;
    }

    public void SetIsEmpty(bool value) {
        isEmpty = value;
    }

    /// <summary>
    /// All 14 fields are copied one by one. A new field must also be added here, or copies will
    /// silently fall back to the constructor's value for it. String and cssRule values are assigned
    /// as they are, not rebuilt.
    /// </summary>
    public HtmlSerializerSettings Copy() {
        HtmlSerializerSettings copy = new HtmlSerializerSettings();
        copy.SetClosingQuote(GetClosingQuote());
        copy.SetOpeningQuote(GetOpeningQuote());
        copy.SetIsBold(GetIsBold());
        copy.SetIsUnderlined(GetIsUnderlined());
        copy.SetIsItalic(GetIsItalic());
        copy.SetIsHidden(GetIsHidden());
        copy.SetFontFamily(GetFontFamily());
        copy.SetColor(GetColor());
        copy.SetBackground(GetBackground());
        copy.SetAlternateText(GetAlternateText());
        copy.SetCssRule(GetCssRule());
        copy.SetTagCase(GetTagCase());
        copy.SetIsPreserved(GetIsPreserved());
        copy.SetIsEmpty(GetIsEmpty());
        return copy;
    }

    /// <summary>
    /// Implemented explicitly, so it is only reachable through an ICloneable reference and returns
    /// object; callers holding the concrete type use Copy instead.
    /// </summary>
    object System.ICloneable.Clone() {
        return Copy();
    }
}
