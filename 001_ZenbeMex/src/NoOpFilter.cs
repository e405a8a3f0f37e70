/// <summary>
/// Matcher that rejects everything: Matches returns false for any name tree and context, and its
/// start and end tokens come from StringTable lookups.
/// </summary>
internal sealed class NoOpFilter : MatcherBase {
	public NoOpFilter() {
	}
	internal override bool Matches(INameTree nameTree, MatchContext context) { return false; }
	internal override string GetStartToken() { return StringTable.cgza(1247739575); }
	protected override string GetEndToken() { return StringTable.cgza(1247609335); }
}
