/*
 * Maps text by replacing every regular-expression match, with the pattern compiled in single-line
 * mode under a five-second timeout; null or empty input, an empty result and an unchanged result
 * all return the original string.
 */
using System;
using System.Text.RegularExpressions;

internal sealed class RegexReplacer : IStringMapper
{
	private readonly string patternText;

	private readonly string replacement;

	private readonly Regex regex;

	public RegexReplacer(string pattern, string replacement, bool blankOut = false)
	{
		patternText = TextUtility.FormatPattern(pattern, StringTable.GetString(1247607549));
		// With blankOut the replacement is spaces as long as the pattern text, e.g. a 4-character
		// pattern gives 4 spaces; otherwise a null replacement becomes empty.
		this.replacement = ((!blankOut) ? (replacement ?? string.Empty) : new string(' ', pattern.Length));
		regex = new Regex(pattern, RegexOptions.Compiled | RegexOptions.Singleline, TimeSpan.FromSeconds(5.0));
	}

	public string MapText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		string result = regex.Replace(text, replacement);
		if (string.IsNullOrEmpty(result))
		{
			return text;
		}
		if (result.Equals(text))
		{
			return text;
		}
		return result;
	}

	public override string ToString()
	{
		return StringTable.GetString(1247607530) + replacement + StringTable.GetString(1247607524) + patternText + StringTable.GetString(1247607498);
	}
}
