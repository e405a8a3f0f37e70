/*
 * Parses a tab-size value from CSS tokens into a TabSize2; each rejection adds one ParseError and
 * returns null. ParseTabSize skips leading whitespace and takes one component value, which must be
 * a preserved token. It then branches on the token type: a bare semicolon, the three global
 * keywords, a number or a dimension, and any other type is an error. Each accepted value goes
 * through ExpectEnd, which allows only trailing whitespace followed by end of input or a
 * semicolon.
 */
using System;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

/// <summary>
/// Parses the value of a 'tab-size' CSS declaration.
/// </summary>
internal static class TabSizeParser2
{
    /// <summary>
    /// Try to parse a <see cref="TabSize2"/> from a given <see cref="CssTokenReader"/> instance.
    /// </summary>
    /// <param name="reader">
    /// <seealso cref="CssTokenReader"/> instance which provides a sequence of <see cref="ComponentValue"/>.
    /// </param>
    /// <param name="errors">
    /// Collection which receives the syntax errors.
    /// </param>
    /// <returns>
    /// Non-<see langword="null"/> <see cref="TabSize2"/> instance in case of this is a valid declaration, or
    /// <see langword="null"/> otherwise.
    /// </returns>
    internal static TabSize2? ParseTabSize(CssTokenReader reader, ItemCollection3 errors)
    {
        // The whitespace count is used only in the message for a value that is empty before its
        // semicolon.
        int whitespaces = reader.ConsumeWhitespace();

        // Input that is empty or only whitespace ends here, before any component value is
        // consumed.
        if (reader.IsAtEnd())
        {
            errors.Add(new ParseError(reader.Range(), "Value of 'tab-size' CSS declaration is truncated and completely empty"));
            return null;
        }

        // Consuming the first value moves the reader past it, so ExpectEnd later sees only what
        // follows.
        ComponentValue firstComponentValue = reader.ConsumeComponentValue();

        if (firstComponentValue.ReadContentType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new ParseError(
                firstComponentValue.Range(),
                string.Format(
                    "Only preserved token is allowed as a value of a 'tab-size' CSS declaration, while actually first ComponentValue is an entity with type '{0}' and value '{1}'",
                    firstComponentValue.ReadContentType().ToString(),
                    firstComponentValue.ToString())));

            return null;
        }

        // Handles input that holds only whitespace and a semicolon. For example, three spaces
        // followed by ';' report a count of 3.
        if (firstComponentValue.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
        {
            reader.Skip(1);
            errors.Add(new ParseError(
                firstComponentValue.Range(),
                string.Format(
                    "Value of 'tab-size' CSS declaration is completely empty and contains '{0}' whitespace(s) before trailing semicolon",
                    whitespaces)));

            return null;
        }

        if (firstComponentValue.GetPreservedToken().Shape() == CssTokenType.IdentToken)
        {
            string keyword = ((IdentifierToken2)firstComponentValue.GetPreservedToken()).GetName();

            // The comparison is ordinal, so only the lowercase spellings match, and 'Inherit'
            // falls through to the error below.
            if (string.Equals("inherit", keyword, StringComparison.Ordinal))
            {
                return ExpectEnd(reader, errors, TabSize2.Inherit);
            }

            if (string.Equals("initial", keyword, StringComparison.Ordinal))
            {
                return ExpectEnd(reader, errors, TabSize2.Initial);
            }

            if (string.Equals("unset", keyword, StringComparison.Ordinal))
            {
                return ExpectEnd(reader, errors, TabSize2.Unset);
            }

            errors.Add(new ParseError(
                firstComponentValue.Range(),
                string.Format(
                    "If Ident preserved token is present in a value of a 'tab-size' CSS declaration, it should only be either a 'inherit', 'initial', or 'unset' keyword, but not a '{0}'",
                    keyword)));

            return null;
        }

        if (firstComponentValue.GetPreservedToken().Shape() == CssTokenType.NumberToken)
        {
            NumericTokenNode numberToken = (NumericTokenNode)firstComponentValue.GetPreservedToken();

            // A Float-kind number is rejected whatever its value, so only Integer-kind numbers
            // reach AsInteger.
            if (numberToken.Value().GetKind() == NumericValue2.NumericKind.Float)
            {
                errors.Add(new ParseError(
                    firstComponentValue.Range(),
                    string.Format(
                        "Only Number tokens with non-negative Integer numbers are allowed for a 'tab-size' CSS declaration, while actually it is a Float number with value '{0}'",
                        numberToken.Value().ToString())));

                return null;
            }

            // Zero is checked before the sign, so '-0' is accepted and becomes 0, while '-4' is
            // rejected.
            if (!numberToken.Value().IsZero()
                && numberToken.Value().GetSign() == NumericValue2.SignKind.Minus)
            {
                errors.Add(new ParseError(
                    firstComponentValue.Range(),
                    string.Format(
                        "Only Number tokens with non-negative Integer numbers are allowed for a 'tab-size' CSS declaration, while actually it is a negative number with value '{0}'",
                        numberToken.Value().ToString())));

                return null;
            }

            // The non-negative integer is wrapped by FromInteger, and the result must still pass
            // ExpectEnd.
            return ExpectEnd(reader, errors, TabSize2.FromInteger(numberToken.Value().AsInteger()));
        }

        if (firstComponentValue.GetPreservedToken().Shape() == CssTokenType.DimensionToken)
        {
            NamedToken dimensionToken = (NamedToken)firstComponentValue.GetPreservedToken();

            // This branch has no zero exemption, so any value with a Minus sign is rejected. The
            // number kind is not checked, so a fractional value with a recognised unit is
            // accepted.
            if (dimensionToken.Value().GetSign() == NumericValue2.SignKind.Minus)
            {
                errors.Add(new ParseError(
                    firstComponentValue.GetPreservedToken().Range(),
                    string.Format(
                        "Only Dimension tokens with non-negative numbers are allowed for a 'tab-size' CSS declaration, while actually it is a negative number with value '{0}'",
                        dimensionToken.ToString())));

                return null;
            }

            // ParseUnit returns Unit.None for a label it does not recognise, and that case is
            // reported below.
            CssLength2.Unit unit = CssLength2.ParseUnit(dimensionToken.GetLabel());

            if (unit == CssLength2.Unit.None)
            {
                errors.Add(new ParseError(
                    firstComponentValue.GetPreservedToken().Range(),
                    string.Format(
                        "Dimension token with a non-negative number '{0}' in the value of 'tab-size' CSS declaration has invalid unit name '{1}'",
                        dimensionToken.Value().ToString(),
                        dimensionToken.GetLabel())));

                return null;
            }

            // The number and unit are combined into a CssLength2 only after both checks pass.
            CssLength2 length = CssLength2.Create(dimensionToken.Value(), unit);

            return ExpectEnd(reader, errors, TabSize2.FromLength(length));
        }

        // Reached for any preserved token other than a semicolon, identifier, number or dimension.
        // The message names the token's type and text.
        errors.Add(new ParseError(
            firstComponentValue.Range(),
            string.Format(
                "First component value of a 'tab-size' CSS declaration is a preserved token with type '{0}' and value '{1}', while only IdentToken, NumberToken and DimensionToken are allowed",
                firstComponentValue.GetPreservedToken().Shape().ToString(),
                firstComponentValue.GetPreservedToken().ToString())));

        return null;
    }

    /// <summary>
    /// Accepts a parsed value only when it is followed by the end of input or a semicolon.
    /// </summary>
    private static TabSize2? ExpectEnd(CssTokenReader reader, ItemCollection3 errors, TabSize2 value)
    {
        // Whitespace after the value is skipped, so both '4   ;' and '4   ' are accepted.
        reader.ConsumeWhitespace();

        if (reader.IsAtEnd())
        {
            return value;
        }

        if (reader.NextToken().ReadContentType() == ComponentValueType.PreservedToken
            && reader.NextToken().GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
        {
            return value;
        }

        // Anything else after the value rejects the whole declaration. For example, '4 8' gives
        // null even though 4 alone would be valid.
        errors.Add(new ParseError(
            reader.NextToken().Range(),
            string.Format(
                "There is a valid value of a 'tab-size' CSS declaration ('{0}'), but it should be followed by EOF or semicolon, while actually is followed by an entity of type '{1}' and value '{2}'",
                value.Revision(),
                reader.NextToken().ReadContentType().ToString(),
                reader.NextToken().ToString())));

        return null;
    }
}
