/*
 * Holds a CSS font-size declaration, which is either a concrete FontSize (kind 0) or one of the
 * keywords inherit, initial or unset (kinds 1 to 3). ValueString picks the value text by kind, and
 * ToCssString and WriteCss pass the fixed name "font-size" and that text to HtmlSerializer.
 * Instances come from FromSize, TryFromKeyword or the three static keyword fields. Equality
 * compares kind and size together.
 */
using GalnoRas.Editor.HtmlCss.Css.Properties;
using System;
using System.Diagnostics;
using System.IO;

internal struct FontSizeDeclaration : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<FontSizeDeclaration> {
    public const string Name = "font-size";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Byte kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly FontSize size;

    /// <summary>
    /// Keyword instances always store FontSize.Medium as the size, so two keyword instances compare
    /// equal exactly when their kinds match.
    /// </summary>
    private FontSizeDeclaration(Byte kind) {
        this.kind = kind;
        this.size = FontSize.Medium;
    }

    private FontSizeDeclaration(FontSize size) {
        this.kind = 0;
        this.size = size;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public static readonly FontSizeDeclaration Inherit = new FontSizeDeclaration(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public static readonly FontSizeDeclaration Initial = new FontSizeDeclaration(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public static readonly FontSizeDeclaration Unset = new FontSizeDeclaration(3);

    #region IGeneratedSourceDummyName

    public String PropertyName => Name;

    public Boolean IsValid => true;

    public CssValueKind GlobalValueType => CssValueKind.None;

    /// <summary>
    /// True only for a concrete size (kind 0) whose FontSize reports IsInitial; it is false for
    /// every keyword instance.
    /// </summary>
    public Boolean SinglePropertyOnly => this.size.IsInitial && this.kind == 0;

    /// <summary>
    /// True for the inherit, initial and unset instances, which serialize as a single keyword
    /// token.
    /// </summary>
    public Boolean SingleToken => this.kind >= 1 && this.kind <= 3;

    public String ValueString {
        get {
            switch (this.kind) {
                // For example, FromSize(x) yields x.Value, and Inherit yields "inherit". A kind
                // outside 0 to 3 throws.
                case 0: { return this.size.Value; }
                case 1: { return "inherit"; }
                case 2: { return "initial"; }
                case 3: { return "unset"; }
                default: { throw new InvalidOperationException(String.Format("Unexpected value '{0}' has occurred", this.kind)); }
            }
        }
    }

    /// <summary>
    /// Only a concrete declaration has a usable size. Callers can test SingleToken first, because
    /// keyword instances throw here.
    /// </summary>
    public FontSize Size() {
        if (this.kind == 0) {
            return this.size;
        }

        throw new InvalidOperationException("This instance of the 'font-size' declaration is not a font-size defined, but is one of the global values");
    }

    public String ToCssString(IStringAttributes styleFormatter) { return HtmlSerializer.FormatCssDeclaration(FontSizeDeclaration.Name, this.ValueString, styleFormatter); }

    public void WriteCss(IStringAttributes styleFormatter, TextWriter wr) { HtmlSerializer.WriteCssDeclaration(FontSizeDeclaration.Name, this.ValueString, styleFormatter, wr); }

    public Boolean Equals(FontSizeDeclaration other) => this.kind == other.kind && this.size == other.size;
    /// <summary>
    /// Routes through Equals(object), so an IValueItem that is not a FontSizeDeclaration, or null,
    /// compares false.
    /// </summary>
    Boolean IEquatable<IValueItem>.Equals(IValueItem other) => this.Equals((object) other);

    public override Boolean Equals(Object obj) {
        if (ReferenceEquals(null, obj)) return false;
        return obj is FontSizeDeclaration && this.Equals((FontSizeDeclaration) obj);
    }

    /// <summary>
    /// Multiplies the kind hash by 397 before the XOR with the size hash, so kind and size both
    /// affect the result without cancelling each other.
    /// </summary>
    public override Int32 GetHashCode() { unchecked { return (this.kind.GetHashCode() * 397) ^ this.size.GetHashCode(); } }
    public static Boolean operator ==(FontSizeDeclaration a, FontSizeDeclaration b) { return a.Equals(b); }
    public static Boolean operator !=(FontSizeDeclaration a, FontSizeDeclaration b) { return !a.Equals(b); }

    #endregion

    public static FontSizeDeclaration FromSize(FontSize value) { return new FontSizeDeclaration(value); }

    /// <summary>
    /// Returns null when FontSize.TryParse rejects the text. On success the parsed size becomes a
    /// concrete declaration of kind 0, never a keyword instance.
    /// </summary>
    public static FontSizeDeclaration? TryFromKeyword(String asString) {
        if(FontSize.TryParse(asString, out var result)) {
            return new FontSizeDeclaration(result);
        }

        return null;
    }
}
