/// <summary>
/// Immutable value that pairs a CssLength with a one-byte kind, which First, Second and Third set
/// to 0, 1 and 2. Kind 1 reports bold, kind 2 reports italic, and kind 0 reports neither.
/// GetFamilyName joins three pieces: a prefix from StringTable chosen by kind, a fixed separator
/// entry, and the length's text, which GetStyleName also returns. Equality and hashing use both
/// fields. An IFontReference equals this value only when it is itself a BoundaryValue.
/// </summary>
internal struct BoundaryValue : IFontStyle, IFontReference, System.IEquatable<IFontReference>, System.IEquatable<BoundaryValue> {
    private readonly byte kind;
    private readonly CssLength length;

    private BoundaryValue(byte kind, CssLength length) {
        this.kind = kind;
        this.length = length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsBold() {
        return kind == 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsItalic() {
        return kind == 2;
    }

    /// <summary>
    /// Any kind other than 1 or 2 falls through to the last entry, including the 0 that First
    /// produces.
    /// </summary>
    private string GetPrefix() {
        if (kind == 1)
            return StringTable.Lookup(678504237);
        if (kind == 2)
            return StringTable.Lookup(678504240);
        return StringTable.Lookup(678487470);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetStyleName() {
        return length.ToString();
    }

    public string GetFamilyName() {
        return GetPrefix() + StringTable.Lookup(678474366) + GetStyleName();
    }

    public bool Equals(IFontReference other) {
        if (!(other is BoundaryValue)) return false;
        return Equals((BoundaryValue)other);
    }

    public bool Equals(BoundaryValue other) {
        return kind == other.kind && length == other.length;
    }

    public override bool Equals(object obj) {
        if (obj == null) return false;
        return obj is BoundaryValue && Equals((BoundaryValue)obj);
    }

    public override int GetHashCode() {
        return length.GetHashCode() * 397 ^ kind.GetHashCode();
    }

    public static BoundaryValue First(CssLength length) {
        return new BoundaryValue((byte)0, length);
    }

    public static BoundaryValue Second(CssLength length) {
        return new BoundaryValue((byte)1, length);
    }

    public static BoundaryValue Third(CssLength length) {
        return new BoundaryValue((byte)2, length);
    }
}
