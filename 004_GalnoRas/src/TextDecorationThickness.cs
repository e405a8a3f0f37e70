/// <summary>
/// Holds a CSS text-decoration-thickness value as a kind byte plus a length. Kind 0 carries a
/// length and can be created only through FromLength. Kinds 1 to 3 are the shared Inherit, Initial
/// and Unset keyword instances, which carry an empty length. GetCssText chooses the output from the
/// kind, and the serializing methods wrap that text in a declaration. Equality and hashing use both
/// fields.
/// </summary>
internal struct TextDecorationThickness : IValueItem, ICssValue, System.IEquatable<IValueItem> {
    public const string Name = "text-decoration-thickness";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssLength5 length;
    private TextDecorationThickness(byte kind, CssLength5 length) {
        this.kind = kind;
        this.length = length;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationThickness Inherit = new TextDecorationThickness(1, CssLength5.Empty);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationThickness Initial = new TextDecorationThickness(2, CssLength5.Empty);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationThickness Unset = new TextDecorationThickness(3, CssLength5.Empty);
    public string PropertyName() {
        return Name;
    }
    public bool IsValid() {
        return false;
    }
    public CssValueKind ValueKind() {
        return CssValueKind.Length;
    }
    /// <summary>
    /// Only a length value defers to the length. The Initial keyword instance itself returns false
    /// here.
    /// </summary>
    public bool IsInitialValue() {
        if (kind == 0) {
            return length.IsInitial;
        }
        return false;
    }
    public bool IsGlobal() {
        return kind >= 1 && kind <= 3;
    }
    /// <summary>
    /// Read IsGlobal first, because keyword instances have no usable length and this throws for
    /// them.
    /// </summary>
    public CssLength5 GetLength() {
        if (IsGlobal()) {
            throw new System.InvalidOperationException("This 'text-decoration-thickness' instance is in the Global state");
        }
        return length;
    }
    /// <summary>
    /// For example, FromLength output is written through the length's ToCssText, and Unset is
    /// written as "unset".
    /// </summary>
    public string GetCssText() {
        switch (kind) {
        default:
            break;
        case 0:
            return length.ToCssText();
        case 1:
            return "inherit";
        case 2:
            return "initial";
        case 3:
            return "unset";
        }
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
    }
    public string ToCssString(IStringAttributes attributes) {
        return HtmlSerializer.FormatCssDeclaration(Name, GetCssText(), attributes);
    }
    public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer) {
        HtmlSerializer.WriteCssDeclaration(Name, GetCssText(), attributes, writer);
    }
    public bool Equals(TextDecorationThickness other) {
        return kind == other.kind && length == other.length;
    }
    /// <summary>
    /// The argument is typed IValueItem, so this call binds to Equals(object). It is true only when
    /// other is a boxed TextDecorationThickness with an equal kind and length.
    /// </summary>
    bool System.IEquatable<IValueItem>.Equals(IValueItem other) {
        return Equals(other);
    }
    public override bool Equals(object obj) {
        if (Validator.IsNull(obj)) {
            return false;
        }
        if (obj is TextDecorationThickness) {
            return Equals((TextDecorationThickness)obj);
        }
        return false;
    }
    public override int GetHashCode() {
        // The kind is multiplied by 397 before the XOR, so equal values always hash alike.
        return (kind.GetHashCode() * 397) ^ length.GetHashCode();
    }
    public static bool operator ==(TextDecorationThickness left, TextDecorationThickness right) {
        return left.Equals(right);
    }
    public static bool operator !=(TextDecorationThickness left, TextDecorationThickness right) {
        return !left.Equals(right);
    }
    public static TextDecorationThickness FromLength(CssLength5 length) {
        return new TextDecorationThickness(0, length);
    }
}
