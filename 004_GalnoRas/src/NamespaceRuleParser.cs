/*
 * Parses a CSS @namespace at-rule into a NamespaceRule2. It accepts either a lone url (a url or
 * string token) or an identifier prefix followed by one. ParseNamespaceRule walks the prelude with
 * a CssTokenReader and skips whitespace before each entity. Apart from a null input, which throws,
 * every violation is added to the context as a ParseError and the method returns null. Each
 * accepted form ends in CheckForEOFOrSemicolon, which rejects any non-whitespace entity left after
 * the url.
 */
using System;

#region Using namespace

using System.Collections.Generic;

using GalnoRas.Viewer.HtmlCss.Css.Parsing;

#endregion

/// <summary>
/// The parser is responsible for parsing the CSS @namespace at-rule.
/// </summary>
internal static class NamespaceRuleParser
{
	/// <summary>
	/// Parses the specified at-rule.
	/// </summary>
	/// <param name="input">The at-rule to parse.</param>
	/// <param name="context">Stores infomation about errors happend within the method.</param>
	internal static NamespaceRule2 ParseNamespaceRule(CssAtRule input, ItemCollection3 context)
	{
		#region checks

		// Only a null input throws; every later problem is reported through the context, so the
		// context must be non-null for those paths.
		if (input == null) { throw new ArgumentNullException("input"); }
		// The rule must carry no block; for example, "@namespace svg url(x) { }" is rejected here
		// before the prelude is read.
		if (input.Header() != null)
		{
			context.Add(new ParseError(
				input.Header().Range(),
				string.Format(
				"Declaration block of @namespace at-rule should be absent (null), while actually is '{0}'",
				input.Header().ToString())));

			return null;
		}

		// An empty prelude is reported against the span of the whole rule, since there is no token
		// to point at.
		if (CollectionExtensions.IsNullOrEmpty(input.Sections()))
		{
			context.Add(new ParseError(
				input.GetSourceSpan(),
				"Prelude of @namespace at-rule cannot be null or empty, while it actually is"));

			return null;
		}
		
		#endregion

		ComponentValue entity1, entity2;

		CssTokenReader prelude = new CssTokenReader(input.Sections());

		// will skip possible leading whitespace(s) in the prelude of at-rule
		prelude.ConsumeWhitespace();

		entity1 = prelude.GetCurrent();
		// A null here means the whitespace skip reached the end, so the prelude held nothing but
		// whitespace.
		if (entity1 == null)
		{
			context.Add(new ParseError(
				prelude.Range(),
				"Prelude of @namespace at-rule contains only whitespace(s)"));

			return null;
		}

		// Any component value that is not a preserved token is rejected before its token shape is
		// inspected, because the casts below assume a preserved token.
		if (entity1.ReadContentType() != ComponentValueType.Preserved)
		{
			context.Add(new ParseError(
				entity1.Range(),
				string.Format(
				"Only Preserved tokens are allowed in the prelude of the @namespace at-rule, while actual first Component Value is a '{0}' with value '{1}'",
				entity1.ReadContentType().ToString(),
				entity1.ToString())));

			return null;
		}

		// if first entity is a url or string – then it is just a namespace url, which follows the @namespace at-rule
		if (entity1.GetPreservedToken().Shape() == CssTokenType.UrlToken)
		{
			var urlString = ((UrlTokenFunction)entity1.GetPreservedToken()).GetName();

			// An empty url fails here as well as a whitespace-only one; for example, url("  ") is
			// rejected.
			if (TextDirectionHelper.IsWhiteSpaceOnly(urlString))
			{
				context.Add(new ParseError(
					entity1.Range(), 
					"First preserved Url token cannot contain an empty or whitespaced url"));
				return null;
			}

			// The rule is built without a prefix, unlike the two-argument form used after an
			// identifier.
			NamespaceRule2 spec = new NamespaceRule2(urlString); 

			return CheckForEOFOrSemicolon(prelude, context, spec);
		}

		// A quoted string is handled exactly like a url token, so "@namespace 'x';" and
		// "@namespace url(x);" yield the same rule.
		if (entity1.GetPreservedToken().Shape() == CssTokenType.StringToken)
		{
			var urlString = ((QuotedStringToken)entity1.GetPreservedToken()).GetName();

			if (TextDirectionHelper.IsWhiteSpaceOnly(urlString))
			{
				context.Add(new ParseError(
					entity1.Range(),
					"First preserved String token cannot contain an empty or whitespaced url"));
				return null;
			}

			NamespaceRule2 spec = new NamespaceRule2(urlString);

			return CheckForEOFOrSemicolon(prelude, context, spec);
		}

		if (entity1.GetPreservedToken().Shape() == CssTokenType.IdentToken)
		{
			// first entity would be a prefix in this case, and the second – a url
			var prefix = ((IdentifierToken2)entity1.GetPreservedToken()).GetName();

			// The prefix must pass custom-ident validation, and the validator's message is folded
			// into the reported error.
			ParseError prefValueError = CssIdentifiers.ValidateCustomIdent(prefix);
			if (prefValueError != null)
			{
				context.Add(new ParseError(
					entity1.Range(),
					string.Format(
					"First preserved Ident token '{0}' doesn't meet a custom-ident criteria: {1}", 
					prefix,
					prefValueError.Message())));
				return null;
			}

			// check on truncation and get a next entity
			prelude.ConsumeWhitespace();
			// Reaching the end after the prefix means the mandatory url is missing, as in
			// "@namespace svg"; this is reported against the whole rule.
			if (prelude.IsEnd())
			{
				// invalid prelude, which contains only a prefix
				context.Add(new ParseError(
					input.GetSourceSpan(),
					string.Format("Content of @namespace at-rule is truncated after a valid prefix '{0}', while also should contain a mandatory url in form of string or url token", prefix)));
				return null;
			}

			entity2 = prelude.GetCurrent();

			if (entity2.ReadContentType() != ComponentValueType.Preserved)
			{
				context.Add(new ParseError(
					entity2.Range(),
					string.Format(
					"Only Preserved tokens are allowed in the prelude of the @namespace at-rule, while actual second Component Value, which follows a valid prefix '{0}', is a '{1}' with value '{2}'",
					prefix,
					entity2.ReadContentType().ToString(),
					entity2.ToString())));

				return null;
			}

			// These two branches mirror the single-url branches but pass the prefix to the
			// constructor as the second argument.
			if (entity2.GetPreservedToken().Shape() == CssTokenType.UrlToken)
			{
				var urlString = ((UrlTokenFunction)entity2.GetPreservedToken()).GetName();

				if (TextDirectionHelper.IsWhiteSpaceOnly(urlString))
				{
					context.Add(new ParseError(
						entity2.Range(),
						string.Format("Second preserved Url token, which follows a valid prefix '{0}', cannot contain an empty or whitespaced url", prefix)));
					return null;
				}

				NamespaceRule2 spec = new NamespaceRule2(urlString, prefix);
				return CheckForEOFOrSemicolon(prelude, context, spec);
			}
			else if (entity2.GetPreservedToken().Shape() == CssTokenType.StringToken)
			{
				var urlString = ((QuotedStringToken)entity2.GetPreservedToken()).GetName();

				if (TextDirectionHelper.IsWhiteSpaceOnly(urlString))
				{
					context.Add(new ParseError(
						entity2.Range(),
						string.Format("Second preserved String token, which follows a valid prefix '{0}', cannot contain an empty or whitespaced url", prefix)));
					return null;
				}

				NamespaceRule2 spec = new NamespaceRule2(urlString, prefix);
				return CheckForEOFOrSemicolon(prelude, context, spec);
			}
			else 
			{
				context.Add(new ParseError(
						entity2.Range(),
						string.Format(
						"Second value in prelude of the @namespace at-rule, which follows a valid prefix '{0}', is a Preserved token of type '{1}' and value '{2}', while it should be either Url or String token",
						prefix,
						entity2.GetPreservedToken().Shape().ToString(),
						entity2.GetPreservedToken().ToString())));
				return null;
			}
		}

		// Reached only when the first token is preserved but is neither a url, a string nor an
		// ident token.
		context.Add(new ParseError(
				entity1.Range(),
				string.Format(
				"First value in prelude of the @namespace at-rule, which must be a prefix ar url, is a Preserved token of type '{0}' and value '{1}', while it should be either Url, String, or Ident token",
				entity1.GetPreservedToken().Shape().ToString(),
				entity1.GetPreservedToken().ToString())));

		return null;
	}

	/// <summary>
	/// Checks the prelude for redundant tokens.
	/// </summary>
	/// <param name="prelude">The prelude.</param>
	/// <param name="context">The context.</param>
	/// <param name="spec">The spec.</param>
	/// <returns></returns>
	private static NamespaceRule2 CheckForEOFOrSemicolon(CssTokenReader prelude, ItemCollection3 context, NamespaceRule2 spec)
	{
		// Trailing whitespace is allowed; for example, "svg url(x)   " reaches the end here and
		// returns spec.
		prelude.ConsumeWhitespace();
		if (prelude.IsEnd()) { return spec; }
		
		// Whatever is left is reported at the next token, with the parsed rule rendered through
		// ToText for context, and the whole rule is discarded.
		context.Add(new ParseError(
			prelude.NextToken().Range(),
			string.Format(
			"@namespace at-rule has a valid content ('{0}'), but it should be followed by EOF or semicolon, while actually is followed by an entity of type '{1}' and value '{2}'",
			spec.ToText((FormatOptions)null),
			prelude.NextToken().ReadContentType().ToString(),
			prelude.NextToken().ToString())));
		
		return null;
	}
}
