/*
 * Parses the value of a 'border-spacing' declaration into a BorderSpacingValue. It accepts a
 * single global keyword (inherit, initial or unset, in any letter case), or one or two
 * non-negative lengths, where a bare number is allowed only when it is zero. Whitespace is skipped
 * before each IsImportantAhead check, and the value must end at each of those checks. Each
 * rejected input reports exactly one ErrorDetails through the reporter and returns null. One
 * length becomes SpacingPair.Of(horizontal), and two become SpacingPair.Create(horizontal,
 * vertical).
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal static class BorderSpacingParser2
{
    internal static BorderSpacingValue? ParseBorderSpacing(CssValueParser3 parser, ErrorReporter3 reporter)
    {
        // The whitespace count is used only in the empty-value message below.
        byte whitespaceCount = parser.CountWhitespace();

        // If the end of the value is reached right after the leading whitespace, nothing was
        // supplied. There is no first entity to point at, so the error location is taken from
        // parser.Previous().
        if (parser.IsImportantAhead())
        {
            reporter.Report(new ErrorDetails(parser.Previous().Source, string.Format("Value of 'border-spacing' CSS declaration is empty, it contains '{0}' whitespace(s), followed by the EOF, semicolon, or !important flag", whitespaceCount)));
            return null;
        }

        ComponentValue2 first = parser.Next();

        // Anything that is not a preserved token is rejected before its token kind is examined.
        if (first.GetKind() != ComponentKind.PreservedToken)
        {
            reporter.Report(new ErrorDetails(first.Source, string.Format("First entity inside the value of 'border-spacing' CSS declaration should be only a Preserved token, while actually is '{0}' entity", first.GetKind())));
            return null;
        }

        // An identifier can only be a global keyword standing alone. Keyword lengths such as
        // 'thin' are not accepted here.
        if (first.GetToken().ValueKind == CssTokenKind.IdentToken)
        {
            string keyword = ((IdentifierToken)first.GetToken()).GetLabel();
            BorderSpacingValue globalValue;

            // The comparison is ordinal and case-insensitive, so "INHERIT" and "Inherit" both
            // select BorderSpacingValue.Inherit.
            if (string.Equals("inherit", keyword, StringComparison.OrdinalIgnoreCase))
            {
                globalValue = BorderSpacingValue.Inherit;
            }
            else if (string.Equals("initial", keyword, StringComparison.OrdinalIgnoreCase))
            {
                globalValue = BorderSpacingValue.Initial;
            }
            else if (string.Equals("unset", keyword, StringComparison.OrdinalIgnoreCase))
            {
                globalValue = BorderSpacingValue.Unset;
            }
            else
            {
                reporter.Report(new ErrorDetails(first.Source, string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Ident Preserved token, but its value is '{0}', while, if Ident token is present, it can have only one of the Global values", keyword)));
                return null;
            }

            // Trailing whitespace is skipped so that "inherit   !important" still ends cleanly
            // after the keyword.
            parser.CountWhitespace();

            if (parser.IsImportantAhead())
            {
                return globalValue;
            }

            // PeekToken is only inspected for its kind in the message and is not consumed. For
            // example, "inherit 2px" fails here.
            reporter.Report(new ErrorDetails(first.Source, string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Ident Preserved token with valid Global value '{0}', but it is follwed by the entity '{1}', while only the EOF, semicolor or !important flag are allowed", keyword, parser.PeekToken().GetKind())));
            return null;
        }

        Length horizontal;

        if (first.GetToken().ValueKind == CssTokenKind.DimensionToken)
        {
            LabeledNode dimension = (LabeledNode)first.GetToken();
            Length.Unit horizontalUnit = Length.GetUnitFromName(dimension.GetLabel());
            // A unit result of 0 from GetUnitFromName is treated as an unrecognised unit name, so
            // the dimension is rejected instead of building a Length.
            if (horizontalUnit == 0)
            {
                reporter.Report(new ErrorDetails(dimension.Source, string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Dimension Preserved token with value '{0}', but its unit name '{1}' is invalid", dimension, dimension.GetLabel())));
                return null;
            }

            NumericValue number = dimension.GetNumericValue();

            // The sign is checked before conversion, so a value such as "-2px" never reaches
            // Length.FromCssNumber.
            if (number.GetSign() == NumericValue.Sign2.Minus)
            {
                reporter.Report(new ErrorDetails(dimension.Source, string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Dimension Preserved token with value '{0}', but its numeric value '{1}' is negative, while only non-negative Length values are allowed", dimension, dimension.GetNumericValue())));
                return null;
            }

            horizontal = Length.FromCssNumber(dimension.GetNumericValue(), horizontalUnit);
        }
        else if (first.GetToken().ValueKind == CssTokenKind.NumberToken)
        {
            NumberLiteral literal = (NumberLiteral)first.GetToken();

            NumericValue number = literal.GetNumericValue();

            // A bare number passes only when it is zero. "0" becomes Length.UnitlessZero, while
            // "3" is rejected.
            if (!number.IsZero())
            {
                reporter.Report(new ErrorDetails(literal.Source, string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Number Preserved token with value '{0}', which is non-zero, while only unitless zero is allowed", literal)));
                return null;
            }

            horizontal = Length.UnitlessZero;
        }
        else
        {
            // Percentages get their own message. Every other token kind, such as strings or
            // hashes, falls through to the generic message below.
            if (first.GetToken().ValueKind == CssTokenKind.PercentageToken)
            {
                reporter.Report(new ErrorDetails(first.Source, string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Percentage Preserved token with value '{0}', while percentage values are prohibited", first.GetToken())));
                return null;
            }

            reporter.Report(new ErrorDetails(first.Source, string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Preserved token of '{0}' type with '{1}' value, which is prohibited", first.GetToken().ValueKind, first.GetToken())));
            return null;
        }

        // After a valid first length, either the value ends here or a second length follows.
        parser.CountWhitespace();

        if (parser.IsImportantAhead())
        {
            // With a single length, for example "4px", the pair is built from that one length
            // through SpacingPair.Of.
            return BorderSpacingValue.FromValue(SpacingPair.Of(horizontal));
        }

        // The second entity is consumed only after the first has been validated. Its messages
        // therefore include the serialized horizontal length for context.
        ComponentValue2 second = parser.Next();

        if (second.GetKind() != ComponentKind.PreservedToken)
        {
            reporter.Report(new ErrorDetails(second.Source, string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', should be only a Preserved token, while actually is '{1}' entity", horizontal.SerializeDefault(), second.GetKind())));
            return null;
        }

        Length vertical;

        // The vertical length follows the same rules as the horizontal one: known unit, no minus
        // sign, or unitless zero.
        if (second.GetToken().ValueKind == CssTokenKind.DimensionToken)
        {
            LabeledNode dimension = (LabeledNode)second.GetToken();
            Length.Unit verticalUnit = Length.GetUnitFromName(dimension.GetLabel());
            if (verticalUnit == 0)
            {
                reporter.Report(new ErrorDetails(dimension.Source, string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Dimension Preserved token with value '{1}', but its unit name '{2}' is invalid", horizontal.SerializeDefault(), dimension, dimension.GetLabel())));
                return null;
            }

            NumericValue number = dimension.GetNumericValue();

            if (number.GetSign() == NumericValue.Sign2.Minus)
            {
                reporter.Report(new ErrorDetails(dimension.Source, string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Dimension Preserved token with value '{1}', but its numeric value '{2}' is negative, while only non-negative Length values are allowed", horizontal.SerializeDefault(), dimension, dimension.GetNumericValue())));
                return null;
            }

            vertical = Length.FromCssNumber(dimension.GetNumericValue(), verticalUnit);
        }
        else if (second.GetToken().ValueKind == CssTokenKind.NumberToken)
        {
            NumberLiteral literal = (NumberLiteral)second.GetToken();

            NumericValue number = literal.GetNumericValue();

            if (!number.IsZero())
            {
                reporter.Report(new ErrorDetails(literal.Source, string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Number Preserved token with value '{1}', which is non-zero, while only unitless zero is allowed", horizontal.SerializeDefault(), literal)));
                return null;
            }

            vertical = Length.UnitlessZero;
        }
        else
        {
            if (second.GetToken().ValueKind == CssTokenKind.PercentageToken)
            {
                reporter.Report(new ErrorDetails(second.Source, string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Percentage Preserved token with value '{1}', while percentage values are prohibited", horizontal.SerializeDefault(), second.GetToken())));
                return null;
            }

            reporter.Report(new ErrorDetails(second.Source, string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Preserved token of '{1}' type with '{2}' value, which is prohibited", horizontal.SerializeDefault(), second.GetToken().ValueKind, second.GetToken())));
            return null;
        }

        parser.CountWhitespace();

        // For "2px 5px", this returns SpacingPair.Create with 2px as horizontal and 5px as
        // vertical.
        if (parser.IsImportantAhead())
        {
            return BorderSpacingValue.FromValue(SpacingPair.Create(horizontal, vertical));
        }

        // A third entity, as in "1px 2px 3px", is rejected here. The error location is that third
        // token's source.
        reporter.Report(new ErrorDetails(parser.PeekToken().Source, string.Format("Value of 'border-spacing' CSS declaration has first valid horizontal length '{0}' and second valid vertical length '{1}', but it is follwed by the entity '{2}', while only the EOF, semicolor or !important flag are allowed", horizontal.SerializeDefault(), vertical.SerializeDefault(), parser.PeekToken().GetKind())));
        return null;
    }
}
