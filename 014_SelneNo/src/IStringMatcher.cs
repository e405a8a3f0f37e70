/// <summary>
/// Matcher that exposes a stored pattern and text and tests an input against a pattern under
/// MatchOptions.
/// </summary>
internal interface IStringMatcher
{
	string GetPattern();

	string GetText();

	bool Matches(string input, string pattern, MatchOptions options);
}
