/*
 * Enumerates the positions of a keyword in a text as spans, advancing a start index past each hit
 * so matches never overlap. The comparison is culture-sensitive and honours MatchCase, and with
 * MatchWholeWord any hit rejected by AreaFilter.IsWholeWord is skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal sealed class TextSearchEnumerator2 : IEnumerator<TextSpan>
{
	public TextSearchEnumerator2(string text, string keyword, GalnoRas.Parser.Options.SearchOptions searchOptions)
	{
		if (string.IsNullOrEmpty(text))
		{
			throw new System.ArgumentException("text");
		}

		if (string.IsNullOrEmpty(keyword))
		{
			throw new System.ArgumentException("keyword");
		}

		this.text = text;
		this.keyword = keyword;
		this.searchOptions = searchOptions ?? new GalnoRas.Parser.Options.SearchOptions();
		this.stringComparison = this.searchOptions.MatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
	}



	public TextSpan Current => this.current;

	object System.Collections.IEnumerator.Current => this.Current;



	public void Dispose()
    {
    }

	public void Reset()
	{
		// Reset returns to the start of the text; Current is null until MoveNext succeeds again.
		this.start = 0;
		this.current = null;
	}

	public bool MoveNext()
	{
	search:
		this.start = this.text.IndexOf(this.keyword, this.start, this.stringComparison);
		// Once no hit remains, Current keeps the last span found.
		if (this.start == -1)
		{
			return false;
		}

		// A hit inside a longer word is skipped by the full keyword length. Each consecutive
		// rejected hit restarts the search without growing the stack.
		if (this.searchOptions.MatchWholeWord && !AreaFilter.IsWholeWord(this.text, this.start, this.keyword.Length))
		{
			this.start += this.keyword.Length;
			goto search;
		}

		this.current = new TextSpan(this.start, this.keyword.Length);
		this.start += this.keyword.Length;

		return true;
	}



	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string text;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string keyword;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly GalnoRas.Parser.Options.SearchOptions searchOptions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly StringComparison stringComparison;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int start;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextSpan current;
}
