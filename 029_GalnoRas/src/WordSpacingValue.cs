/// <summary>
/// Holds a word-spacing value as a kind byte plus a length. Kind 0 is normal, 1 is an explicit
/// length, and 2 to 4 are the Narrow, Medium and Wide keywords. The length stays Zero unless the
/// kind is 1, and GetLength throws for every other kind. FromLength rejects a length whose unit
/// byte is 0. ValueText maps each kind to its text, using the length's own ToString for kind 1.
/// Both Serialize overloads pass the property name and that text to MarkupWriter, one returning a
/// string and one writing to a TextWriter. Equality and hashing use both kind and length. The
/// ITextNode overload goes through object Equals, so it matches only another WordSpacingValue.
/// </summary>
internal struct WordSpacingValue : ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<WordSpacingValue> {
    private WordSpacingValue(byte kind) { this.kind = kind; length = CssLength2.Zero; }
    public const string Name = "word-spacing";
    private readonly byte kind;
    private readonly CssLength2 length;
    public static readonly WordSpacingValue Normal = new WordSpacingValue((byte)0);
    public static readonly WordSpacingValue Narrow = new WordSpacingValue((byte)2);
    public static readonly WordSpacingValue Medium = new WordSpacingValue((byte)3);
    public static readonly WordSpacingValue Wide = new WordSpacingValue((byte)4);
    private WordSpacingValue(CssLength2 length) { kind = 1; this.length = length; }
    public string PropertyName() { return StringTable.Lookup(678575920); }
    public bool HasContent() { return true; }
    public ValueKind2 Kind() { return ValueKind2.WordSpacing; }
    public bool IsNormal() { return kind == 0; }
    public bool IsKeyword() { return kind >= 2 && !(kind > 4); }
    public bool IsLengthValue() { return kind == 1; }
    public CssLength2 GetLength() { if (this.IsLengthValue()) { return length; } throw new System.InvalidOperationException(StringTable.Lookup(678578207)); }
    public string ValueText() { switch (kind) { case 0: return StringTable.Lookup(678474472); case 1: return length.ToString(); case 2: return StringTable.Lookup(678468093); case 3: return StringTable.Lookup(678468047); case 4: return StringTable.Lookup(678467897); default: throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560055), (object)kind)); } }
    public string Serialize(LayoutState state) { return MarkupWriter.RenderTag(StringTable.Lookup(678575920), ValueText(), state); }
    public void Serialize(LayoutState state, System.IO.TextWriter writer) { MarkupWriter.WriteTag(StringTable.Lookup(678575920), ValueText(), state, writer); }
    public static WordSpacingValue FromLength(CssLength2 length) { if ((byte)length.GetUnit() == 0) { throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678582430)); } return new WordSpacingValue(length); }
    public bool Equals(WordSpacingValue other) { return kind == other.kind && length == other.length; }
    bool System.IEquatable<ITextNode>.Equals(ITextNode other) { return Equals((object)other); }
    public override bool Equals(object obj) { if (obj == null) { return false; } return obj is WordSpacingValue && Equals((WordSpacingValue)obj); }
    public override int GetHashCode() { return kind.GetHashCode() * 397 ^ length.GetHashCode(); }
    public static bool operator ==(WordSpacingValue left, WordSpacingValue right) { return left.Equals(right); }
    public static bool operator !=(WordSpacingValue left, WordSpacingValue right) { return !left.Equals(right); }
}
