internal sealed partial class StringTokenReader : TextStreamBase
{
    public override int Position => this.position;

    public StringTokenReader(BitBuffer witness, long size, TokenList collection, int position, SectionOptions info)
        : base(witness, size, info)
    {
        this.tokens = collection;
        this.position = position;
    }

    protected override string ReadToken()
    {
        TokenList tokens = this.tokens;
        int index;
        // The position is advanced before indexing, so the token at the old position is returned
        // and the position moves even if the index lookup throws.
        this.position = (index = this.position) + 1;
        return tokens[index];
    }

    protected override void WriteToken(string value)
    {
        // Appends to the shared token list; the read position is unchanged.
        this.tokens.Add(value);
    }
}
