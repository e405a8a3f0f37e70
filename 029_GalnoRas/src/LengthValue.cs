/// <summary>
/// Value type for one length-like setting: Auto, an explicit CssLength2, or one of three keyword
/// instances (Percentage, Fraction, Ratio), told apart by a kind byte from 0 to 4. Non-length kinds
/// store CssLength2.Zero, so equality and hashing, which use both fields, in effect separate them
/// by kind alone. GetValueText turns the value into text, and both Serialize overloads pass that
/// text to MarkupWriter with a fixed tag name from StringTable.
/// </summary>
internal struct LengthValue : IDescribable, ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<LengthValue> {
    public const string Name = "top";

    /// <summary>
    /// Kind 0 is Auto, 1 an explicit length and 2 to 4 the keyword instances. default(LengthValue)
    /// holds kind 0 and therefore reports IsAuto.
    /// </summary>
    private readonly byte kind;
    private readonly CssLength2 length;

    public static readonly LengthValue Auto = new LengthValue((byte)0);
    public static readonly LengthValue Percentage = new LengthValue((byte)2);
    public static readonly LengthValue Fraction = new LengthValue((byte)3);
    public static readonly LengthValue Ratio = new LengthValue((byte)4);

    private LengthValue(byte kind) {
        this.kind = kind;
        length = CssLength2.Zero;
    }

    /// <summary>
    /// The only constructor that sets kind 1. Among the methods, only FromLength calls it, and it
    /// checks the unit first.
    /// </summary>
    private LengthValue(CssLength2 length) {
        kind = 1;
        this.length = length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetName() {
        return StringTable.Lookup(678486529);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool HasContent() {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ValueKind2 GetValueKind() {
        return ValueKind2.Length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsAuto() {
        return kind == 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsKeyword() {
        // True for kinds 2, 3 and 4, which are the Percentage, Fraction and Ratio instances. Auto
        // and explicit lengths are excluded.
        return kind >= 2 && !(kind > 4);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLength() {
        return kind == 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CssLength2 GetLength() {
        // Only kind 1 carries a meaningful length. Asking Auto or a keyword instance for its
        // length throws instead of returning Zero.
        if (IsLength()) {
            return length;
        } else {
            throw new System.InvalidOperationException(StringTable.Lookup(678578207));
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetValueText() {
        switch (kind) {
            case 0:
                return StringTable.Lookup(678474246);
            case 1:
                return length.ToString();
            case 2:
                return StringTable.Lookup(678468093);
            case 3:
                return StringTable.Lookup(678468047);
            case 4:
                return StringTable.Lookup(678467897);
            default:
                throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind));
        }
    }

    public string Serialize(LayoutState state) {
        // Uses the same tag-name entry that GetName returns.
        return MarkupWriter.RenderTag(StringTable.Lookup(678486529), GetValueText(), state);
    }

    public void Serialize(LayoutState state, System.IO.TextWriter writer) {
        MarkupWriter.WriteTag(StringTable.Lookup(678486529), GetValueText(), state, writer);
    }

    public bool Equals(LengthValue other) {
        return kind == other.kind && length == other.length;
    }

    /// <summary>
    /// Routes through Equals(object), so only another LengthValue can compare equal. Any other
    /// ITextNode gives false.
    /// </summary>
    bool System.IEquatable<ITextNode>.Equals(ITextNode other) {
        return Equals((object)other);
    }

    public override bool Equals(object obj) {
        if (obj == null) return false;
        return obj is LengthValue && Equals((LengthValue)obj);
    }

    public override int GetHashCode() {
        return kind.GetHashCode() * 397 ^ length.GetHashCode();
    }

    public static bool operator ==(LengthValue left, LengthValue right) {
        return left.Equals(right);
    }

    public static bool operator !=(LengthValue left, LengthValue right) {
        return !left.Equals(right);
    }

    public static LengthValue FromLength(CssLength2 length) {
        // A length whose unit is 0 is rejected with ArgumentOutOfRangeException, so a kind-1 value
        // never holds such a length.
        if (length.GetUnit() == 0) throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678578111));
        return new LengthValue(length);
    }
}
