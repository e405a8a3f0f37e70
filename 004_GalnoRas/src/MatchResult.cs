/*
 * Pairs a regex pattern with its captures keyed by integer. The constructor passes both arguments
 * through Guard2 before storing them through private setters.
 */
using System.Collections.Generic;

internal sealed class MatchResult
{
	private string pattern;

	private IDictionary<int, string> captures;

	public MatchResult(string regex, IDictionary<int, string> captures)
	{
		// The fields are assigned only after both checks return, so a failing check leaves nothing
		// set.
		Guard2.ThrowIfNullOrEmpty(regex, "regex");
		Guard2.ThrowIfNullOrEmpty<int, string>(captures, "captures");
		SetPattern(regex);
		SetCaptures(captures);
	}

	public string GetPattern()
	{
		return pattern;
	}

	private void SetPattern(string value)
	{
		pattern = value;
	}

	public IDictionary<int, string> GetCaptures()
	{
		return captures;
	}

	private void SetCaptures(IDictionary<int, string> value)
	{
		captures = value;
	}
}
