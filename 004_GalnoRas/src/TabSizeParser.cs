/*
 * Parses the value of a tab-size CSS declaration from a component-value stream into a TabSize, or
 * reports one error and returns null. ParseTabSize skips leading whitespace, reads one preserved
 * token and branches on its kind. It accepts the keyword identifiers, non-negative integer numbers
 * and non-negative dimensions with a known unit. Each accepted value then goes through
 * CompleteParse, which lets only whitespace followed by end of input or a semicolon come after it.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal static class TabSizeParser
{
    internal static TabSize? ParseTabSize(CssValueParser3 parser, ErrorReporter3 reporter)
    {
        // The count is used only in the message for a value that is just a semicolon.
        int whitespaceCount = parser.CountWhitespace();
        if (parser.IsAtEnd())
        {
            reporter.Report(new ErrorDetails(parser.Source, "Value of 'tab-size' CSS declaration is truncated and completely empty"));
            return null;
        }

        ComponentValue2 component = parser.Next();
        if (component.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
        {
            reporter.Report(new ErrorDetails(component.Source, string.Format(
                "Only preserved token is allowed as a value of a 'tab-size' CSS declaration, while actually first ComponentValue is an entity with type '{0}' and value '{1}'",
                component.GetContentType().ToString(), component.ToString())));
            return null;
        }

        if (component.GetToken().ValueKind == CssTokenKind.SemicolonToken)
        {
            // Stepping back leaves the semicolon unread for the caller. For example, "  ;" reports
            // two whitespaces.
            parser.Rewind(1);
            reporter.Report(new ErrorDetails(component.Source, string.Format(
                "Value of 'tab-size' CSS declaration is completely empty and contains '{0}' whitespace(s) before trailing semicolon",
                whitespaceCount)));
            return null;
        }

        if (component.GetToken().ValueKind == CssTokenKind.IdentToken)
        {
            string keyword = ((IdentifierToken)component.GetToken()).GetLabel();
            // Keywords match case-sensitively, so "Inherit" is reported as an unknown identifier.
            if (string.Equals("inherit", keyword, StringComparison.Ordinal))
            {
                return CompleteParse(parser, reporter, TabSize.Inherit);
            }
            if (string.Equals("initial", keyword, StringComparison.Ordinal))
            {
                return CompleteParse(parser, reporter, TabSize.Initial);
            }
            if (string.Equals("unset", keyword, StringComparison.Ordinal))
            {
                return CompleteParse(parser, reporter, TabSize.Unset);
            }
            reporter.Report(new ErrorDetails(component.Source, string.Format(
                "If Ident preserved token is present in a value of a 'tab-size' CSS declaration, it should only be either a 'inherit', 'initial', or 'unset' keyword, but not a '{0}'",
                keyword)));
            return null;
        }

        if (component.GetToken().ValueKind == CssTokenKind.NumberToken)
        {
            NumberLiteral number = (NumberLiteral)component.GetToken();
            NumericValue numericValue = number.GetNumericValue();
            if (numericValue.GetNumberKind() == NumericValue.NumberKind.Float)
            {
                reporter.Report(new ErrorDetails(component.Source, string.Format(
                    "Only Number tokens with non-negative Integer numbers are allowed for a 'tab-size' CSS declaration, while actually it is a Float number with value '{0}'",
                    numericValue.ToString())));
                return null;
            }
            // Negative zero passes the IsZero check and becomes FromInteger(0). Any other minus
            // sign is refused here, so FromInteger never sees a negative value.
            if (!numericValue.IsZero() && numericValue.GetSign() == NumericValue.Sign2.Minus)
            {
                reporter.Report(new ErrorDetails(component.Source, string.Format(
                    "Only Number tokens with non-negative Integer numbers are allowed for a 'tab-size' CSS declaration, while actually it is a negative number with value '{0}'",
                    numericValue.ToString())));
                return null;
            }
            return CompleteParse(parser, reporter, TabSize.FromInteger(numericValue.ToInteger()));
        }

        if (component.GetToken().ValueKind == CssTokenKind.DimensionToken)
        {
            LabeledNode dimension = (LabeledNode)component.GetToken();
            NumericValue numericValue = dimension.GetNumericValue();
            // Unlike the number branch, this refuses any minus sign, zero included.
            if (numericValue.GetSign() == NumericValue.Sign2.Minus)
            {
                reporter.Report(new ErrorDetails(component.GetToken().Source, string.Format(
                    "Only Dimension tokens with non-negative numbers are allowed for a 'tab-size' CSS declaration, while actually it is a negative number with value '{0}'",
                    dimension.ToString())));
                return null;
            }
            Length.Unit unit = Length.GetUnitFromName(dimension.GetLabel());
            // A unit name that maps to Unitless counts as unknown. So "4foo" is reported, and a
            // unitless length never reaches FromLength.
            if (unit == Length.Unit.Unitless)
            {
                reporter.Report(new ErrorDetails(component.GetToken().Source, string.Format(
                    "Dimension token with a non-negative number '{0}' in the value of 'tab-size' CSS declaration has invalid unit name '{1}'",
                    dimension.GetNumericValue().ToString(), dimension.GetLabel())));
                return null;
            }
            Length length = Length.FromCssNumber(dimension.GetNumericValue(), unit);
            return CompleteParse(parser, reporter, TabSize.FromLength(length));
        }

        // Any other preserved token kind ends here, with a report naming its kind and text.
        reporter.Report(new ErrorDetails(component.Source, string.Format(
            "First component value of a 'tab-size' CSS declaration is a preserved token with type '{0}' and value '{1}', while only IdentToken, NumberToken and DimensionToken are allowed",
            component.GetToken().ValueKind.ToString(), component.GetToken().ToString())));
        return null;
    }

    /// <summary>
    /// Skips trailing whitespace, then accepts end of input or a semicolon, which is only peeked
    /// and so left unread. For example, "4 ;" returns FromInteger(4), while "4px 5" reports the 5
    /// and returns null.
    /// </summary>
    private static TabSize? CompleteParse(CssValueParser3 parser, ErrorReporter3 reporter, TabSize value)
    {
        parser.CountWhitespace();
        if (parser.IsAtEnd())
        {
            return value;
        }
        if (parser.PeekToken().GetContentType() == ComponentValue2.ContentType2.PreservedToken
            && parser.PeekToken().GetToken().ValueKind == CssTokenKind.SemicolonToken)
        {
            return value;
        }
        reporter.Report(new ErrorDetails(parser.PeekToken().Source, string.Format(
            "There is a valid value of a 'tab-size' CSS declaration ('{0}'), but it should be followed by EOF or semicolon, while actually is followed by an entity of type '{1}' and value '{2}'",
            value.ValueText, parser.PeekToken().GetContentType().ToString(), parser.PeekToken().ToString())));
        return null;
    }
}
