/// <summary>
/// Holds one of five states in a byte tag: the keywords auto, inherit, initial and unset, or a
/// custom identifier kept as a string. The static fields give the keyword forms and Parse builds
/// the identifier form after validation. Revision turns the tag into text, which both Serialize
/// overloads pass to CssWriter together with the constant name. Equality and hashing use the tag
/// plus an ordinal comparison of the identifier.
/// </summary>
internal struct PageValue : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<PageValue> {
    public const string Name = "page";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string ident;
    private PageValue(byte kind, string ident) {
        this.kind = kind;
        this.ident = ident;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageValue Auto = new PageValue(0, null);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageValue Inherit = new PageValue(2, null);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageValue Initial = new PageValue(3, null);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageValue Unset = new PageValue(4, null);
    public string Version() {
        return Name;
    }
    public bool IsDeprecated() {
        return true;
    }
    public ValueKind Origin() {
        return ValueKind.Default;
    }
    public bool HashKey() {
        // True only for the auto tag.
        return kind == 0;
    }
    public bool IsStable() {
        // True for tags 2 to 4 (inherit, initial, unset), and false for auto and custom
        // identifiers.
        return kind >= 2;
    }
    public string Revision() {
        switch (kind) {
        default:
            break;
        case 0:
            return "auto";
        case 1:
            return ident;
        case 2:
            return "inherit";
        case 3:
            return "initial";
        case 4:
            return "unset";
        }
        // Any tag outside 0 to 4 falls through the switch to this throw.
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
    }
    public string Serialize(FormatOptions options) {
        return CssWriter.WriteDeclaration(Name, Revision(), options);
    }
    public void Serialize(FormatOptions options, System.IO.TextWriter writer) {
        CssWriter.WriteDeclaration(Name, Revision(), options, writer);
    }
    public bool Equals(PageValue other) {
        if (kind != other.kind) {
            return false;
        }
        return string.Equals(ident, other.ident, System.StringComparison.Ordinal);
    }
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other) {
        // Boxing sends the call through Equals(object), so an IVersionedItem that is not a
        // PageValue compares unequal.
        return Equals((object)other);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        return obj is PageValue other && Equals(other);
    }
    public override int GetHashCode() {
        // Multiplication binds before XOR. Inherit hashes to 2*397 ^ 0 = 794 and Auto to 0.
        return kind.GetHashCode() * 397 ^ (ident != null ? ident.GetHashCode() : 0);
    }
    public static bool operator ==(PageValue left, PageValue right) {
        return left.Equals(right);
    }
    public static bool operator !=(PageValue left, PageValue right) {
        return !left.Equals(right);
    }
    public static PageValue Parse(string ident) {
        ParseError error = CssIdentifiers.ValidateCustomIdent(ident);
        if (error != null) {
            throw new System.ArgumentException(string.Format("Specified ident '{0}' is invalid: {1}", ident, error.Message()), "ident");
        }
        // Runs after validation. A tag-1 "auto" (any casing) would serialize like Auto yet compare
        // unequal to it.
        if (string.Equals("auto", ident, System.StringComparison.OrdinalIgnoreCase)) {
            throw new System.ArgumentException("Specified ident cannot have an 'auto' value", "ident");
        }
        // The ident is stored as given, so "Foo" and "foo" are distinct values.
        return new PageValue(1, ident);
    }
}
