/// <summary>
/// Holds a fixed string as a read-only value. The one-argument constructor and Create use code 21,
/// CreateAlternate uses code 23, and both accessors return the stored text. AssignText always
/// throws a CodedException with code 15, and equivalence needs another TextToken with the same code
/// and an ordinally equal text.
/// </summary>
internal sealed class TextToken : UnsupportedDataReader
{
    private string text;

    public TextToken(string value) : this(value, (short)21)
    {
        this.text = value;
    }

    public TextToken(string value, short code) : base(code)
    {
        this.text = value;
    }

    public static TextToken Create(string value) 
    {
        return new TextToken(value);
    }

    public static TextToken CreateAlternate(string value) 
    {
        return new TextToken(value, (short)23);
    }

    public override string GetStringValue() 
    {
        return text;
    }

    public override string ToDisplayString() 
    {
        return text;
    }

    public override void AssignText(string value) 
    {
        throw new CodedException((ushort)15);
    }

    protected override bool IsEquivalentTo(ValueBase value) 
    {
        var other = value as TextToken;
        if (other == null)
            return false;

        if ((object)this == (object)other)
            return true;

        return GetCode().Equals(other.GetCode()) && this.text.Equals(other.text);
    }
}
