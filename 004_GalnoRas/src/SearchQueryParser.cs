/*
 * Turns a query term into a word-pattern query by scanning it character by character. A '?'
 * followed by '(' reads a min~max range up to ')', so "ab?(1~3)c" gives a, b, a 1-to-3 wildcard,
 * then c. Any other '?' is a one-character wildcard, and every other character is literal.
 */
using System;
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;

internal sealed class SearchQueryParser : SearchQueryBuilderBase
{
	public override SearchQuery CreateQuery(QueryNodeConverterFactory factory, QueryNode node)
	{
		string text = node.GetTerm();
		WordPattern wordPattern = new WordPattern();
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			if (ch == '?')
			{
				if (i + 1 < text.Length && text[i + 1] == '(')
				{
					i += 2;
					int separator = text.IndexOf('~', i);
					int minimum = int.Parse(text.Substring(i, separator - i));
					i = separator + 1;
					int closing = text.IndexOf(')', i);
					int maximum = int.Parse(text.Substring(i, closing - i));
					i = closing;
					wordPattern.AppendWildcard(minimum, maximum);
				}
				else
				{
					wordPattern.AppendOneCharacterWildcard();
				}
			}
			else
			{
				wordPattern.AppendCharacter(ch);
			}
		}
		return new WordPatternQuery(wordPattern);
	}
}
