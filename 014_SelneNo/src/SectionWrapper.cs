/// <summary>
/// Adapts ReaderBase to read from an IGlyphMap held in Child, and takes the source name and input
/// state from that map, so Child must be set before either is used. Reset also rewinds Child to 0.
/// SetChild clears Child before calling Reset, so only the base state resets, and then installs the
/// new map. The current symbol, WriteField and ReadField all use the entry at offset 1.
/// CreateFailure builds a TokenSpan naming the expected token type and places it at that entry, or
/// at offset -1 when the entry's left edge is NoValue.
/// </summary>
internal class SectionWrapper : ReaderBase
{
    protected internal IGlyphMap Child;

    public override void Reset()
    {
        base.Reset();
        if (this.Child != null)
        {
            this.Child.Rewind(0);
        }
    }

    protected override object GetCurrentSymbol(ICounterState state)
    {
        return ((IGlyphMap)state).GetEntryAt(1);
    }

    protected override object CreateFailure(ICounterState state, ReaderException error, int expectedType, Diagnostics2 diagnostics)
    {
        string text;
        if (expectedType == Defaults3.NoValue)
        {
            text = StringDecoder.DecodeString(312693067);
        }
        else
        {
            text = StringDecoder.DecodeString(312693079) + this.GetTokenNames()[expectedType] + StringDecoder.DecodeString(312691303);
        }

        TokenSpan token = new TokenSpan(expectedType, text);
        IGlyphEntry current = ((IGlyphMap)state).GetEntryAt(1);
        if (current.GetLeftEdge() == Defaults3.NoValue)
        {
            current = ((IGlyphMap)state).GetEntryAt(-1);
        }

        token.endIndex = current.GetEndIndex();
        token.SetRightEdge(current.GetRightEdge());
        token.SetBottomEdge(0);
        return token;
    }

    public virtual IGlyphMap GetChild()
    {
        return this.Child;
    }

    public virtual void SetChild(IGlyphMap child)
    {
        this.Child = null;
        this.Reset();
        this.Child = child;
    }

    public override string SourceName
    {
        get { return this.Child.SourceName; }
    }

    public override ICounterState InputState
    {
        get { return this.Child; }
    }

    public virtual void WriteField(string name, int index)
    {
        base.WriteField(name, index, this.Child.GetEntryAt(1));
    }

    public virtual void ReadField(string name, int index)
    {
        base.ReadField(name, index, this.Child.GetEntryAt(1));
    }
}
