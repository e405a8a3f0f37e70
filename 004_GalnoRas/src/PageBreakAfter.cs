/// <summary>
/// Models the CSS page-break-after property as a byte-backed value with ten named instances (0 to
/// 9). Revision maps the byte to its keyword, and the serializer overloads write "page-break-after"
/// plus that keyword through CssWriter.vqd. TryFromKeyword parses back, case-insensitively, only
/// the seven page keywords. Equality and hashing depend only on the byte, so a copy equals the
/// static instance it came from.
/// </summary>
internal struct PageBreakAfter : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<PageBreakAfter> {
    public const string Name = "page-break-after";
    /// <summary>
    /// The byte is the whole state. It is a private constructor argument, so only the ten static
    /// instances below (or default, which equals Auto) can exist.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;
    private PageBreakAfter(byte value) {
        this.value = value;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Auto = new PageBreakAfter(0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Always = new PageBreakAfter(1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Avoid = new PageBreakAfter(2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Left = new PageBreakAfter(3);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Right = new PageBreakAfter(4);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Recto = new PageBreakAfter(5);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Verso = new PageBreakAfter(6);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Inherit = new PageBreakAfter(7);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Initial = new PageBreakAfter(8);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PageBreakAfter Unset = new PageBreakAfter(9);
    [System.Runtime.CompilerServices.SpecialName]
    public string Version() {
        return Name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDeprecated() {
        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public ValueKind Origin() {
        // Origin returns default(ValueKind) for every instance, whatever the byte is.
        return default(ValueKind);
    }
    /// <summary>
    /// HashKey is true only for Auto (byte 0), which is also the value of default(PageBreakAfter).
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool HashKey() {
        return this.value == 0;
    }
    /// <summary>
    /// IsStable is true only for the global keywords Inherit, Initial and Unset (bytes 7 to 9). For
    /// example, Initial (8) passes both tests and gives true, while Left (3) fails the first test
    /// and gives false.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsStable() {
        if (value < 7) {
            return false;
        }
        return value <= 9;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string Revision() {
        // Maps the byte to the lowercase keyword, for example Recto (5) to "recto". Any byte
        // outside 0 to 9 falls through the default case to the throw below.
        switch (value) {
        default:
            break;
        case 0:
            return "auto";
        case 1:
            return "always";
        case 2:
            return "avoid";
        case 3:
            return "left";
        case 4:
            return "right";
        case 5:
            return "recto";
        case 6:
            return "verso";
        case 7:
            return "inherit";
        case 8:
            return "initial";
        case 9:
            return "unset";
        }
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
    }
    /// <summary>
    /// Builds the serialized declaration as a string. The overload below writes the same name and
    /// keyword to a TextWriter.
    /// </summary>
    public string __n8d0bb5cffad157a9be152011(FormatOptions options) {
        return CssWriter.vqd(Name, Revision(), options);
    }
    public void __n8d0bb5cffad157a9be152011(FormatOptions options, System.IO.TextWriter writer) {
        string name = Name;
        string keyword = Revision();
        CssWriter.vqd(name, keyword, options, writer);
    }
    public bool Equals(PageBreakAfter other) {
        return value == other.value;
    }
    /// <summary>
    /// Boxes the argument and delegates to Equals(object). It is true only when the argument is a
    /// PageBreakAfter with the same byte.
    /// </summary>
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other) {
        return Equals((object)other);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        // Rejects other IVersionedItem types, so two different properties never compare equal even
        // when their bytes match.
        if (!(obj is PageBreakAfter)) {
            return false;
        }
        return Equals((PageBreakAfter)obj);
    }
    /// <summary>
    /// Hashes only the byte, which keeps the hash consistent with Equals.
    /// </summary>
    public override int GetHashCode() {
        return value.GetHashCode();
    }
    public static bool operator ==(PageBreakAfter left, PageBreakAfter right) {
        return left.Equals(right);
    }
    public static bool operator !=(PageBreakAfter left, PageBreakAfter right) {
        return !left.Equals(right);
    }
    /// <summary>
    /// Parses case-insensitively, so "AVOID" gives Avoid. Only auto, always, avoid, left, right,
    /// recto and verso are recognized.
    /// </summary>
    public static System.Nullable<PageBreakAfter> TryFromKeyword(string keyword) {
        if ("auto".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<PageBreakAfter>(Auto);
        }
        if ("always".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<PageBreakAfter>(Always);
        }
        if ("avoid".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<PageBreakAfter>(Avoid);
        }
        if ("left".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<PageBreakAfter>(Left);
        }
        if ("right".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<PageBreakAfter>(Right);
        }
        if ("recto".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<PageBreakAfter>(Recto);
        }
        if ("verso".Equals(keyword, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<PageBreakAfter>(Verso);
        }
        // Null, unknown text and the keywords inherit, initial and unset all return an empty
        // Nullable, because no branch above matches them.
        return default(System.Nullable<PageBreakAfter>);
    }
}
