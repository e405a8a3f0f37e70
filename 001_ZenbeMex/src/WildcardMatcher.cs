internal sealed partial class WildcardMatcher : ContentSource
{
	/// <summary>
	/// Returns the constant 8, regardless of the transformer.
	/// </summary>
	public override int aarg()
	{
		return 8;
	}

	/// <summary>
	/// This and every other matching or counting override forward their arguments unchanged to the
	/// shared _transformer, so all matching behaviour lives there.
	/// </summary>
	private protected override uof Match(ItemList<char> text, SpanView<char> separator, out int start, out int length, bool exact)
	{
		return _transformer.clgt(text, separator, out start, out length, exact);
	}

	private protected override uof Match(ItemList<byte> text, SpanView<byte> separator, out int start, out int length, bool exact)
	{
		return _transformer.clgt(text, separator, out start, out length, exact);
	}

	private protected override int CountMatches(ItemList<char> text)
	{
		return _transformer.clgt(text);
	}

	public override unsafe int CountMatches(char* stream, int length)
	{
		return _transformer.clgt(stream, length);
	}

	public override int CountMatches(ItemList<byte> text)
	{
		return _transformer.clgt(text);
	}

	public override unsafe bool TryMatch(int codePoint, char* destination, int capacity, out int written)
	{
		return _transformer.clgt(codePoint, destination, capacity, out written);
	}

	public override bool IsMatch(int codePoint)
	{
		// The result is the negation of the transformer's answer for the wrapped code point.
		return !_transformer.clgt(new fhm(codePoint));
	}

	/// <summary>
	/// The shared instance is created once, with an rrz holding the single apj from ost.dfrq().
	/// </summary>
	internal static readonly WildcardMatcher Instance = new WildcardMatcher(new rrz(new apj[] { ost.dfrq() }));
	private readonly kqf _transformer;

	private sealed class SingletonHolder : SequenceScanner
	{
		/// <summary>
		/// The private constructor means the static Instance below is the only SingletonHolder.
		/// </summary>
		private SingletonHolder()
		{
		}

		internal static readonly WildcardMatcher.SingletonHolder Instance = new WildcardMatcher.SingletonHolder();
	}
}
