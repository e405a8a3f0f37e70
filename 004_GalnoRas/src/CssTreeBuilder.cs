/*
 * Builds a CSS rule tree by recursive descent, either from a raw token stream or from a reader of
 * already-parsed component values, with paired overloads for each source. The rule-list loops send
 * at-keywords to ParseAtRule and other non-whitespace input to ParseQualifiedRule. Those parsers,
 * ParseSimpleBlock and ParseFunction gather their content through ParseComponentValue, which
 * recurses into nested brackets and functions. After inspecting an item with azuf, a loop calls
 * azuj(1) before delegating, and the delegate's first azuf is expected to yield that same item, as
 * ParseAtRule's check shows.
 */
using GalnoRas.Viewer.HtmlCss.Css.Parsing;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal static class CssTreeBuilder
{
	internal static List<ISectionsHolder> ParseStylesheet(TokenStream tokenSource)
	{
		return ParseRuleList(tokenSource, true);
	}

	/// <summary>
	/// A null item ends the list, an at-keyword token starts an at-rule, and a whitespace token is
	/// passed over. Anything else starts a qualified rule, blocks and functions included. Rules
	/// returned as null are dropped.
	/// </summary>
	internal static List<ISectionsHolder> ParseComponentRules(CssTokenReader sbTokenSource)
	{
		var rules = new List<ISectionsHolder>();

		while (!sbTokenSource.azub())
		{
			var component = sbTokenSource.azuf();

			if (component == null)
			{
				return rules;
			}

			if (component.ReadContentType() == ComponentValueType.Token && component.GetPreservedToken().Shape() == CssTokenType.AtKeywordToken)
			{
				sbTokenSource.azuj(1);

				var atRule = ParseAtRule(sbTokenSource);
				if (atRule != null)
				{
					rules.Add(atRule);
				}
			}
			else if (component.ReadContentType() != ComponentValueType.Token || component.GetPreservedToken().Shape() != CssTokenType.WhitespaceToken)
			{
				sbTokenSource.azuj(1);

				var qualifiedRule = ParseQualifiedRule(sbTokenSource);
				if (qualifiedRule != null)
				{
					rules.Add(qualifiedRule);
				}
			}
		}

		return rules;
	}

	/// <summary>
	/// Collects component values until azub reports true, leaving out nulls.
	/// </summary>
	internal static List<ComponentValue> ParseComponentValueList(TokenStream tokenSource)
	{
		var compValues = new List<ComponentValue>();

		while (!tokenSource.azub())
		{
			var compValue = ParseComponentValue(tokenSource);

			if (compValue != null)
			{
				compValues.Add(compValue);
			}
		}

		return compValues;
	}

	/// <summary>
	/// topLevel only decides CDO and CDC handling: they are skipped when it is true and start a
	/// qualified rule otherwise. EOF ends the list at once.
	/// </summary>
	private static List<ISectionsHolder> ParseRuleList(TokenStream tokenSource, bool topLevel)
	{
		var rules = new List<ISectionsHolder>();

		while (!tokenSource.azub())
		{
			var token = tokenSource.azuf();

			if (token is EndOfFileToken)
			{
				return rules;
			}

			if (token is WhitespaceToken)
			{
				continue;
			}

			if (token.Shape() == CssTokenType.CdcToken || token.Shape() == CssTokenType.CdoToken)
			{
				if (topLevel)
				{
					continue;
				}

				tokenSource.azuj(1);

				var qualifiedRule = ParseQualifiedRule(tokenSource);
				if (qualifiedRule != null)
				{
					rules.Add(qualifiedRule);
				}
			}
			else if (token.Shape() == CssTokenType.AtKeywordToken)
			{
				tokenSource.azuj(1);

				var atRule = ParseAtRule(tokenSource);
				if (atRule != null)
				{
					rules.Add(atRule);
				}
			}
			else
			{
				tokenSource.azuj(1);

				var qualifiedRule = ParseQualifiedRule(tokenSource);
				if (qualifiedRule != null)
				{
					rules.Add(qualifiedRule);
				}
			}
		}

		return rules;
	}

	/// <summary>
	/// Collects prelude values until an opening curly bracket, whose block completes the rule.
	/// Hitting EOF first returns null, so a rule with no block is discarded by the callers.
	/// </summary>
	private static SimpleBlockContainer ParseQualifiedRule(TokenStream tokenSource)
	{
		var qualifiedRule = new SimpleBlockContainer();

		while (true)
		{
			var token = tokenSource.azuf();

			if (token is EndOfFileToken)
			{
				return null;
			}

			if (token.Shape() == CssTokenType.OpeningCurlyBracketToken)
			{
				// No azuj(1) here: ParseSimpleBlock's azuh must yield an opening bracket or it
				// throws.
				var simpleBlock = ParseSimpleBlock(tokenSource);
				qualifiedRule.SetBlock(simpleBlock);

				return qualifiedRule;
			}

			tokenSource.azuj(1);

			var compValue = ParseComponentValue(tokenSource);
			qualifiedRule.Sections().Add(compValue);
		}
	}

	/// <summary>
	/// Unlike the token overload, running out of components returns the rule without a block, while
	/// a null component returns null.
	/// </summary>
	private static SimpleBlockContainer ParseQualifiedRule(CssTokenReader sbTokenSource)
	{
		var qualifiedRule = new SimpleBlockContainer();

		while (!sbTokenSource.azub())
		{
			var component = sbTokenSource.azuf();

			if (component == null)
			{
				return null;
			}

			if (component.ReadContentType() == ComponentValueType.SimpleBlock && component.GetSimpleBlock().aqiu().Shape() == CssTokenType.OpeningCurlyBracketToken)
			{
				qualifiedRule.SetBlock(component.GetSimpleBlock());

				return qualifiedRule;
			}

			qualifiedRule.Sections().Add(component);
		}

		return qualifiedRule;
	}

	private static CssAtRule ParseAtRule(TokenStream tokenSource)
	{
		// Callers must have called azuj(1) after seeing the at-keyword, or this check throws.
		var atKeywordToken = tokenSource.azuf() as EscapedIdentifierToken;
		if (atKeywordToken == null)
		{
			throw new ArgumentException("Internal error - Invalid state of the input TokenSource: <at-keyword-token> was expected");
		}

		// For every at-rule a semicolon ends the rule while Header() is still null.
		var atRule = new CssAtRule(atKeywordToken);

		while (true)
		{
			var token = tokenSource.azuf();

			// An at-rule cut off by EOF is still returned with the sections gathered so far.
			if (token is EndOfFileToken)
			{
				return atRule;
			}

			if (token.Shape() == CssTokenType.OpeningCurlyBracketToken)
			{
				var simpleBlock = ParseSimpleBlock(tokenSource);
				atRule.SetBlock(simpleBlock);
				return atRule;
			}

			if (atRule.Header() == null && token.Shape() == CssTokenType.SemicolonToken)
			{
				return atRule;
			}

			tokenSource.azuj(1);

			var compValue = ParseComponentValue(tokenSource);
			atRule.Sections().Add(compValue);
		}
	}

	/// <summary>
	/// Same endings as the token overload: a null component, a curly simple block used as the
	/// block, or a semicolon while there is no header.
	/// </summary>
	private static CssAtRule ParseAtRule(CssTokenReader sbTokenSource)
	{
		var atKeywordToken = sbTokenSource.azuf().GetPreservedToken() as EscapedIdentifierToken;
		if (atKeywordToken == null)
		{
			throw new ArgumentException("Internal error - Invalid state of the input SimpleBlockSource: <at-keyword-token> was expected");
		}

		var atRule = new CssAtRule(atKeywordToken);

		while (true)
		{
			var component = sbTokenSource.azuf();

			if (component == null)
			{
				return atRule;
			}

			if (component.ReadContentType() == ComponentValueType.SimpleBlock && component.GetSimpleBlock().aqiu().Shape() == CssTokenType.OpeningCurlyBracketToken)
			{
				atRule.SetBlock(component.GetSimpleBlock());

				return atRule;
			}

			if (atRule.Header() == null && component.ReadContentType() == ComponentValueType.Token && component.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
			{
				return atRule;
			}

			atRule.Sections().Add(component);
		}
	}

	/// <summary>
	/// Collects values until the closer that GetClosingTokenType gives for the opener. The closer
	/// is tested before EOF. If EOF or azub ends the block, no closer is recorded. For example
	/// "[a]" yields one value and records ] as its closer.
	/// </summary>
	private static SimpleBlock2 ParseSimpleBlock(TokenStream tokenSource)
	{
		var openingToken = tokenSource.azuh();
		if (openingToken.Shape() != CssTokenType.OpeningCurlyBracketToken &&
			openingToken.Shape() != CssTokenType.OpeningRoundBracketToken &&
			openingToken.Shape() != CssTokenType.OpeningSquareBracketToken)
		{
			throw new ArgumentException("Internal error - Invalid state of the input TokenSource");
		}

		var closingTokenType = GetClosingTokenType(openingToken.Shape());

		var simpleBlock = new SimpleBlock2((FixedSingleCharToken)openingToken);

		while (!tokenSource.azub())
		{
			var token = tokenSource.azuf();

			if (token.Shape() == closingTokenType)
			{
				simpleBlock.aqiu((FixedSingleCharToken)token);

				return simpleBlock;
			}

			if (token is EndOfFileToken)
			{
				return simpleBlock;
			}

			tokenSource.azuj(1);

			var compValue = ParseComponentValue(tokenSource);

			simpleBlock.aqiv().Add(compValue);
		}

		return simpleBlock;
	}

	/// <summary>
	/// An opening bracket recurses into ParseSimpleBlock and a function token into ParseFunction.
	/// Every other token, closers included, is kept as a preserved token.
	/// </summary>
	internal static ComponentValue ParseComponentValue(TokenStream tokenSource)
	{
		var token = tokenSource.azuf();

		if (token.Shape() == CssTokenType.OpeningCurlyBracketToken ||
			token.Shape() == CssTokenType.OpeningRoundBracketToken ||
			token.Shape() == CssTokenType.OpeningSquareBracketToken)
		{
			return ComponentValue.FromSimpleBlock(ParseSimpleBlock(tokenSource));
		}

		if (token.Shape() == CssTokenType.FunctionToken)
		{
			var function = ParseFunction(tokenSource);

			return ComponentValue.FromFunctionBlock(function);
		}

		return ComponentValue.FromPreservedToken(token);
	}

	/// <summary>
	/// Arguments run until a closing round bracket, which is stored. EOF or azub ends it with no
	/// bracket set.
	/// </summary>
	private static CallExpression ParseFunction(TokenStream tokenSource)
	{
		var functionToken = tokenSource.azuh() as FunctionNode2;
		if (functionToken == null)
		{
			throw new ArgumentException("Internal error - Invalid state of the input TokenSource");
		}

		var function = new CallExpression(functionToken);

		while (!tokenSource.azub())
		{
			var token = tokenSource.azuf();

			if (token.Shape() == CssTokenType.ClosingRoundBracketToken)
			{
				function.SetClosingBracket((FixedSingleCharToken)token);

				return function;
			}

			if (token is EndOfFileToken)
			{
				return function;
			}

			tokenSource.azuj(1);

			var compValue = ParseComponentValue(tokenSource);

			function.GetItems().Add(compValue);
		}

		return function;
	}

	/// <summary>
	/// Any non-opening type throws; ParseSimpleBlock checks its opener first, so it never passes
	/// one.
	/// </summary>
	private static CssTokenType GetClosingTokenType(CssTokenType openingTokenType)
	{
		switch (openingTokenType)
		{
			case CssTokenType.OpeningCurlyBracketToken:
				return CssTokenType.ClosingCurlyBracketToken;

			case CssTokenType.OpeningRoundBracketToken:
				return CssTokenType.ClosingRoundBracketToken;

			case CssTokenType.OpeningSquareBracketToken:
				return CssTokenType.ClosingSquareBracketToken;

			default:
				throw new ArgumentOutOfRangeException("openingTokenType");
		}
	}

	/// <summary>
	/// Returns the partner bracket in either direction: ClosingRoundBracketToken gives
	/// OpeningRoundBracketToken, OpeningSquareBracketToken gives ClosingSquareBracketToken.
	/// Non-bracket types throw.
	/// </summary>
	internal static CssTokenType GetOpeningToken(CssTokenType tokenType)
	{
		switch (tokenType)
		{
			case CssTokenType.OpeningCurlyBracketToken:
				return CssTokenType.ClosingCurlyBracketToken;

			case CssTokenType.OpeningRoundBracketToken:
				return CssTokenType.ClosingRoundBracketToken;

			case CssTokenType.OpeningSquareBracketToken:
				return CssTokenType.ClosingSquareBracketToken;

			case CssTokenType.ClosingCurlyBracketToken:
				return CssTokenType.OpeningCurlyBracketToken;

			case CssTokenType.ClosingRoundBracketToken:
				return CssTokenType.OpeningRoundBracketToken;

			case CssTokenType.ClosingSquareBracketToken:
				return CssTokenType.OpeningSquareBracketToken;

			default:
				throw new ArgumentOutOfRangeException("tokenType");
		}
	}

	/// <summary>
	/// True exactly for the types ParseComponentValue keeps as preserved tokens.
	/// </summary>
	internal static bool IsPlainToken(CssTokenType tokenType)
	{
		return tokenType != CssTokenType.FunctionToken && tokenType != CssTokenType.OpeningCurlyBracketToken && tokenType != CssTokenType.OpeningRoundBracketToken && tokenType != CssTokenType.OpeningSquareBracketToken;
	}
}
