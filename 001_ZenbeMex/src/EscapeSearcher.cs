internal sealed partial class EscapeSearcher : otj
{
	/// <summary>
	/// Every matching and counting member below forwards to this searcher. The class itself adds
	/// only the fixed escaped length and the negation in IsEscapeCharacter.
	/// </summary>
	private readonly sny searcher;

	internal static readonly EscapeSearcher ContentMatcher = new EscapeSearcher(new bmq(new hyz[] { lml.cpmz() }));

	/// <summary>
	/// Differs from ContentMatcher in its lml character set and in passing true to the two-argument
	/// constructor.
	/// </summary>
	internal static readonly EscapeSearcher QuotedContentMatcher = new EscapeSearcher(new bmq(new hyz[] { lml.cpmy() }), true);

	public override int GetEscapedLength()
	{
		return 6;
	}

	internal EscapeSearcher(bmq characters)
		: this(characters, false)
	{
	}

	private protected override kd FindMatch(ByteSpan<char> input, ElementSpan<char> destination, out int consumedCharacters, out int writtenCount, bool convertAllCharacters)
	{
		return searcher.dzvu(input, destination, out consumedCharacters, out writtenCount, convertAllCharacters);
	}

	private protected override kd FindMatch(ByteSpan<byte> input, ElementSpan<byte> destination, out int consumedCharacters, out int writtenCount, bool convertAllCharacters)
	{
		return searcher.dzvu(input, destination, out consumedCharacters, out writtenCount, convertAllCharacters);
	}

	private protected override int CountMatches(ByteSpan<char> input)
	{
		return searcher.dzvu(input);
	}

	public override unsafe int CountMatches(char* input, int inputLength)
	{
		return searcher.dzvu(input, inputLength);
	}

	public override int CountMatches(ByteSpan<byte> input)
	{
		return searcher.dzvu(input);
	}

	public override unsafe bool TryMatchAt(int cacheEntryIndex, char* destination, int destinationLength, out int outputLength)
	{
		return searcher.dzvu(cacheEntryIndex, destination, destinationLength, out outputLength);
	}

	public override bool IsEscapeCharacter(int cacheEntryIndex)
	{
		// True exactly when the searcher reports false for this cache entry.
		return !searcher.dzvu(new xea(cacheEntryIndex));
	}

	private sealed class EscapeTable : avw
	{
		private readonly mvx escapes;

		/// <summary>
		/// Pairs each listed control character and the backslash with a byte. The double quote is
		/// added only when escapeQuote is true, which makes WithQuote a superset of Plain.
		/// </summary>
		private EscapeTable(bool escapeQuote)
		{
			escapes.cxnq('\u0008', (byte)98);
			escapes.cxnq('\t', (byte)116);
			escapes.cxnq('\n', (byte)110);
			escapes.cxnq('\u000C', (byte)102);
			escapes.cxnq('\r', (byte)114);
			escapes.cxnq('\\', (byte)92);
			if (escapeQuote)
			{
				escapes.cxnq('"', (byte)34);
			}
		}

		internal static readonly EscapeTable Plain = new EscapeTable(false);

		internal static readonly EscapeTable WithQuote = new EscapeTable(true);
	}
}
