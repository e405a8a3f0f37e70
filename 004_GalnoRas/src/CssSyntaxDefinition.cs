/*
 * Supplies fixed metadata for CSS highlighting: key, display name and class name, no default
 * extension and no known names. It also supplies one case-insensitive, multiline regex whose
 * numbered groups are labelled as selectors, property names, values or comments.
 */
using System.Collections.Generic;

internal sealed class CssSyntaxDefinition : IMetadataSource
{
	public string GetLanguageKey()
	{
		return "css";
	}

	public string GetDisplayName()
	{
		return "CSS";
	}

	public string GetCssClassName()
	{
		return "gdv-scc-css";
	}

	public string GetDefaultExtension()
	{
		return null;
	}

	public IList<MatchResult> GetRules()
	{
		// Group 2 takes each selector with its trailing comma or brace and gets no label. Group 1
		// catches a comment outside a block, group 4 one inside.
		return new List<MatchResult>
		{
			new MatchResult("(?msi)(?:(\\s*/\\*.*?\\*/)|(([a-z0-9#. \\[\\]=\\\":_-]+)\\s*(?:,\\s*|{))+(?:(\\s*/\\*.*?\\*/)|(?:\\s*([a-z0-9 -]+\\s*):\\s*([a-z0-9#,<>\\?%. \\(\\)\\\\\\/\\*\\{\\}:'\\\"!_=-]+);?))*\\s*})", new Dictionary<int, string>
			{
				{ 3, "CSS Selector" },
				{ 5, "CSS Property Name" },
				{ 6, "CSS Property Value" },
				{ 4, "Comment" },
				{ 1, "Comment" }
			})
		};
	}

	public bool IsKnownName(string name)
	{
		return false;
	}

	public override string ToString()
	{
		return GetDisplayName();
	}
}
