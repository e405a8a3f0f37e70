/*
 * Walks a search criteria tree as a visitor and reduces it to a match state and an optional regex.
 * And takes the minimum of its two operands' states, Or takes the maximum, and Not negates the
 * state of a fresh visitor run on its inner criteria. A state of -1 stops And and Or from building
 * a pattern, and every regex built here gets a 100 ms timeout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using GalnoRas.Watermark.Search.SearchCriteria;

internal sealed class SearchCriteriaPattern : MathHelpers, ISearchCriteriaVisitor
{
	private NumericValue3 matchState;

	private Regex pattern;

	public SearchCriteriaPattern()
	{
		this.SetMatchState((NumericValue3)0);
	}

	/// <summary>
	/// These are the inline letters for the options that ToInlinePattern can carry inside a
	/// pattern, so options not listed here do not appear in GetPatternText.
	/// </summary>
	private static readonly Dictionary<RegexOptions, string> inlineFlags = new Dictionary<RegexOptions, string>
	{
		{
			RegexOptions.IgnoreCase,
			"i"
		},
		{
			RegexOptions.Multiline,
			"m"
		},
		{
			RegexOptions.Singleline,
			"s"
		},
		{
			RegexOptions.ExplicitCapture,
			"n"
		},
		{
			RegexOptions.IgnorePatternWhitespace,
			"x"
		}
	};

	public NumericValue3 GetMatchState()
	{
		return this.matchState;
	}

	private void SetMatchState(NumericValue3 state)
	{
		this.matchState = state;
	}

	public Regex GetPattern()
	{
		return this.pattern;
	}

	private void SetPattern(Regex value)
	{
		this.pattern = value;
	}

	public string GetPatternText()
	{
		return SearchCriteriaPattern.ToInlinePattern(this.GetPattern());
	}

	public void Visit(AndSearchCriteria criteria)
	{
		PairHolder<SearchCriteriaPattern> pair = SearchCriteriaPattern.CreatePair(criteria);
		this.SetMatchState(MathHelpers.Minimum(pair.GetFirst().GetMatchState(), pair.GetSecond().GetMatchState()));
		// Places the two patterns next to each other in either order, so the match does not depend
		// on which text comes first.
		this.CombinePatterns("(({0})({1}))|(({1})({0}))", pair.GetFirst(), pair.GetSecond());
	}

	public void Visit(OrSearchCriteria criteria)
	{
		PairHolder<SearchCriteriaPattern> pair = SearchCriteriaPattern.CreatePair(criteria);
		this.SetMatchState(MathHelpers.Maximum(pair.GetFirst().GetMatchState(), pair.GetSecond().GetMatchState()));
		this.CombinePatterns("({0})|({1})", pair.GetFirst(), pair.GetSecond());
	}

	public void Visit(NotSearchCriteria criteria)
	{
		SearchCriteriaPattern cfg = new SearchCriteriaPattern();
		criteria.GetInner().Accept(cfg);
		// The negative lookahead matches at positions where the inner pattern does not start, then
		// .* takes what follows, and the new regex keeps the inner regex's options.
		this.SetMatchState(MathHelpers.Negate(cfg.GetMatchState()));
		bool hasPattern = cfg.GetPattern() != null;
		if (hasPattern)
		{
			string pattern = string.Format(CultureInfo.InvariantCulture, "(?!({0})).*", new object[]
			{
				cfg.GetPattern()
			});
			this.SetPattern(new Regex(pattern, cfg.GetPattern().Options, TimeSpan.FromMilliseconds(100.0)));
		}
	}

	public void Visit(TextSearchCriteria criteria)
	{
		this.SetPattern(criteria.GetPattern());
	}

	public void Visit(ImageSearchCriteria criteria)
	{
		this.SetMatchState((NumericValue3)(-1));
	}

	public void Visit(IsTextSearchCriteria criteria)
	{
		this.SetMatchState((NumericValue3)1);
	}

	public void Visit(IsImageSearchCriteria criteria)
	{
		this.SetMatchState((NumericValue3)(-1));
	}

	/// <summary>
	/// Rotation, size, formatting and vector criteria leave the state and pattern as they were,
	/// which for a new instance are 0 and null.
	/// </summary>
	public void Visit(RotateAngleSearchCriteria criteria)
	{
	}

	public void Visit(SizeSearchCriteria criteria)
	{
	}

	public void Visit(AllWatermarksCriteria criteria)
	{
		this.SetMatchState((NumericValue3)1);
	}

	public void Visit(TextFormattingSearchCriteria criteria)
	{
	}

	public void Visit(VectorSearchCriteria criteria)
	{
	}

	private static string ToInlinePattern(Regex regex)
	{
		// Wraps the text in an inline switch for each set option. With IgnoreCase on, "abc"
		// becomes "(?i)abc(?-i)", so the option holds only inside this part once it is joined into
		// a regex built with RegexOptions.None.
		StringBuilder stringBuilder = new StringBuilder(regex.ToString());
		foreach (RegexOptions regexOptions in SearchCriteriaPattern.inlineFlags.Keys)
		{
			bool isUnset = (regex.Options & regexOptions) == RegexOptions.None;
			if (!isUnset)
			{
				stringBuilder.Insert(0, ")");
				stringBuilder.Insert(0, SearchCriteriaPattern.inlineFlags[regexOptions]);
				stringBuilder.Insert(0, "(?");
				stringBuilder.AppendFormat("(?-{0})", SearchCriteriaPattern.inlineFlags[regexOptions]);
			}
		}
		return stringBuilder.ToString();
	}

	private static PairHolder<SearchCriteriaPattern> CreatePair(BinarySearchCriteria criteria)
	{
		PairHolder<SearchCriteriaPattern> pair = new PairHolder<SearchCriteriaPattern>();
		pair.ApplyTo(criteria);
		return pair;
	}

	private void CombinePatterns(string format, SearchCriteriaPattern first, SearchCriteriaPattern second)
	{
		// With state -1 the pattern is left as it was. Otherwise two patterns are joined, a single
		// pattern is taken as it is, and the result is null if neither operand has one.
		bool canMatch = this.GetMatchState() != (NumericValue3)(-1);
		if (canMatch)
		{
			bool bothPatterns = first.GetPattern() != null && second.GetPattern() != null;
			if (bothPatterns)
			{
				this.SetPattern(new Regex(string.Format(CultureInfo.InvariantCulture, format, new object[]
				{
					SearchCriteriaPattern.ToInlinePattern(first.GetPattern()),
					SearchCriteriaPattern.ToInlinePattern(second.GetPattern())
				}), RegexOptions.None, TimeSpan.FromMilliseconds(100.0)));
			}
			else
			{
				this.SetPattern(first.GetPattern() ?? second.GetPattern());
			}
		}
	}
}
