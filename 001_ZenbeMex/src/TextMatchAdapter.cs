internal sealed partial class TextMatchAdapter : obl
{
    /// <summary>
    /// Its constructor is private, so Instance is the only TerminalNode.
    /// </summary>
    private sealed class TerminalNode : SequenceScanner
    {
        private TerminalNode()
        {
        }
        internal static readonly TextMatchAdapter.TerminalNode Instance = new TextMatchAdapter.TerminalNode();
    }

    /// <summary>
    /// Every override below forwards to an overload of clgt on this object; the adapter adds no
    /// matching logic of its own.
    /// </summary>
    private readonly kqf matcher;

    public override int GetStateCount()
    {
        // Fixed at 9 for every instance.
        return 9;
    }

    /// <summary>
    /// Created once during type initialization from an rrz wrapping a one-element array that holds
    /// ost.dfrq().
    /// </summary>
    internal static readonly TextMatchAdapter Instance = new TextMatchAdapter(new rrz(new apj[] { ost.dfrq() }));

    private protected override uof MatchBytes(ItemList<char> input, SpanView<char> span, out int start, out int length, bool isFinal)
    {
        return this.matcher.clgt(input, span, out start, out length, isFinal);
    }

    private protected override uof MatchBytes(ItemList<byte> input, SpanView<byte> span, out int start, out int length, bool isFinal)
    {
        return this.matcher.clgt(input, span, out start, out length, isFinal);
    }

    private protected override int CountBytes(ItemList<char> input)
    {
        return this.matcher.clgt(input);
    }

    /// <summary>
    /// chars must point to at least count readable characters; the pointer goes straight to the
    /// matcher.
    /// </summary>
    public override unsafe int CountCharsUnsafe(char* chars, int count)
    {
        return this.matcher.clgt(chars, count);
    }

    public override int CountBytes(ItemList<byte> input)
    {
        return this.matcher.clgt(input);
    }

    public override unsafe bool MatchUnsafe(int state, char* chars, int count, out int matched)
    {
        return this.matcher.clgt(state, chars, count, out matched);
    }

    public override bool RejectsCodePoint(int codePoint)
    {
        // Returns the negation of the matcher's answer, so true means clgt did not accept the code
        // point.
        fhm value = new fhm(codePoint);
        return !this.matcher.clgt(value);
    }
}
