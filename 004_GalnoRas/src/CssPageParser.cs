/*
 * Parses the value of a CSS 'page' declaration from a token reader into a PageValue. On any
 * failure it adds a ParseError to the supplied collection and returns null. ParsePage skips
 * leading whitespace, takes one component value and accepts only an identifier token. That
 * identifier must be auto, inherit, initial or unset, in any letter case, or a custom identifier
 * that CssIdentifiers accepts. ParsePageEnd then requires that only whitespace follows before the
 * end of input or a semicolon.
 */
using System;
using System.Runtime.CompilerServices;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal static class CssPageParser
{
	internal static PageValue? ParsePage(CssTokenReader reader, ItemCollection3 errors)
	{
		// The whitespace count is used only in the message of the semicolon-only error below.
		int whitespaceCount = reader.ConsumeWhitespace();
		if (reader.IsAtEnd())
		{
			errors.Add(new ParseError(reader.Range(), "Value of 'page' CSS declaration is truncated and completely empty"));
			return null;
		}
		ComponentValue componentValue = reader.ConsumeComponentValue();
		if (componentValue.ReadContentType() == ComponentValueType.PreservedToken)
		{
			// A semicolon as the first value means the declaration held nothing but whitespace;
			// for example, 'page:  ;' reports 2 whitespaces.
			if (componentValue.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
			{
				reader.Advance(1);
				errors.Add(new ParseError(componentValue.Range(), $"Value of 'page' CSS declaration is completely empty and contains '{whitespaceCount}' whitespace(s) before trailing semicolon"));
				return null;
			}
			if (componentValue.GetPreservedToken().Shape() == CssTokenType.IdentToken)
			{
				string text = ((IdentifierToken2)componentValue.GetPreservedToken()).GetValue();
				// Keywords are compared ordinally ignoring case, so "AUTO" is the same keyword as
				// "auto".
				if (string.Equals("auto", text, StringComparison.OrdinalIgnoreCase))
				{
					return ParsePageEnd(reader, errors, PageValue.Auto);
				}
				if (string.Equals("inherit", text, StringComparison.OrdinalIgnoreCase))
				{
					return ParsePageEnd(reader, errors, PageValue.Inherit);
				}
				if (string.Equals("initial", text, StringComparison.OrdinalIgnoreCase))
				{
					return ParsePageEnd(reader, errors, PageValue.Initial);
				}
				if (string.Equals("unset", text, StringComparison.OrdinalIgnoreCase))
				{
					return ParsePageEnd(reader, errors, PageValue.Unset);
				}
				// Any other identifier is taken as a custom page name. A non-null validation error
				// rejects it; otherwise PageValue.Parse builds the named value.
				ParseError parseError = CssIdentifiers.ValidateCustomIdent(text);
				if (parseError != null)
				{
					errors.Add(parseError);
					return null;
				}
				return ParsePageEnd(reader, errors, PageValue.Parse(text));
			}
			// Every preserved token type other than an identifier is rejected, with its type and
			// text in the message.
			errors.Add(new ParseError(componentValue.Range(), $"First component value of a 'page' CSS declaration is a preserved token with type '{componentValue.GetPreservedToken().Shape().ToString()}' and value '{componentValue.GetPreservedToken().ToString()}', while only IdentToken is allowed"));
			return null;
		}
		// Component values that are not preserved tokens are rejected here.
		errors.Add(new ParseError(componentValue.Range(), $"Only preserved token is allowed as a value of a 'page' CSS declaration, while actually it is an entity with type '{componentValue.ReadContentType()}' and value '{componentValue.ToString()}'"));
		return null;
	}

	/// <summary>
	/// Accepts an already recognised value only when, after whitespace, the reader is at the end or
	/// the next component value is a semicolon token. Otherwise it reports the trailing entity and
	/// returns null, so 'auto x' fails as a whole rather than yielding auto.
	/// </summary>
	private static PageValue? ParsePageEnd(CssTokenReader reader, ItemCollection3 errors, PageValue value)
	{
		reader.ConsumeWhitespace();
		if (reader.IsAtEnd() || (reader.NextToken().ReadContentType() == ComponentValueType.PreservedToken && reader.NextToken().GetPreservedToken().Shape() == CssTokenType.SemicolonToken))
		{
			return value;
		}
		SubstringView range = reader.NextToken().Range();
		string text = "There is a valid value of a 'page' CSS declaration ('{0}'), but it should be followed by EOF or semicolon, while actually is followed by an entity of type '{1}' and value '{2}'";
		// Revision supplies the recognised value's text for the first placeholder of the message.
		string revision = value.Revision();
		ComponentValueType componentValueType = reader.NextToken().ReadContentType();
		errors.Add(new ParseError(range, string.Format(text, revision, componentValueType.ToString(), reader.NextToken().ToString())));
		return null;
	}
}
