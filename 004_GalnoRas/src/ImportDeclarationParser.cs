/// <summary>
/// Parses a '-aw-import' declaration value into a CssWhitespaceProperty, reporting one error and
/// returning null on each failure. It counts leading whitespace, then reads one component. End of
/// input means the value is truncated. A semicolon means the value is empty, so the parser steps
/// back one to leave the semicolon unread for the code that reads on. Any component other than a
/// preserved identifier token is rejected, and the identifier's label must be accepted by
/// CssWhitespaceProperty.Parse, so an unknown keyword is reported against that token's source.
/// </summary>
internal static class ImportDeclarationParser
{
	internal static CssWhitespaceProperty? ParseAwImport(CssValueParser3 parser, ErrorReporter3 errors)
	{
		int whitespaceCount = parser.CountWhitespace();
		if (parser.IsAtEnd())
		{
			errors.Report(new ErrorDetails(parser.Source(), "Value of '-aw-import' declaration is truncated and contains nothing"));
			return null;
		}
		ComponentValue2 value = parser.Next();
		if (value.GetValueType() == ComponentValueType.PreservedToken && value.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
		{
			parser.Rewind(1);
			errors.Report(new ErrorDetails(value.Source(), string.Format("Value of '-aw-import' declaration is completely empty and contains {0} whitespace(s)", whitespaceCount)));
			return null;
		}
		if (value.GetValueType() != ComponentValueType.PreservedToken)
		{
			errors.Report(new ErrorDetails(value.Source(), string.Format("Value of '-aw-import' declaration can contain only a Preserved token, while actually is entity of '{0}' type with value '{1}'", value.GetValueType(), value.ToString())));
			return null;
		}
		if (value.GetToken().ValueKind() != CssTokenKind.IdentToken)
		{
			errors.Report(new ErrorDetails(value.Source(), string.Format("Value of '-aw-import' declaration can contain only a Preserved Ident-token, while actually is '{0}' token with value '{1}'", value.GetToken().ValueKind(), value.GetToken().ToString())));
			return null;
		}
		string text = ((IdentifierToken)value.GetToken()).GetLabel();
		CssWhitespaceProperty? result = CssWhitespaceProperty.Parse(text);
		if (!result.HasValue)
		{
			errors.Report(new ErrorDetails(value.Source(), string.Format("Ident-token has invalid value '{0}'", text)));
			return null;
		}
		return result.Value;
	}
}
