/*
 * Parses a single CSS margin value from a token reader into a CssLength. Each rejection is
 * recorded as a ParseError in the supplied collection, and the method then returns null.
 * Percentages, dimensions with a recognised unit, a bare zero and the 'auto' keyword are accepted.
 * Function blocks, simple blocks, unitless non-zero numbers, other identifiers and every other
 * token shape are rejected. A separate generic helper checks that only whitespace, the end of
 * input or a semicolon follows a parsed component.
 */
using System;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

/// <summary>
/// Helper class for parsing CSS values of type <see cref="CssLength"/>
/// </summary>
internal static class MarginCssParser
{
    /// <summary>
    /// Skips whitespace first. It returns resultObject when the source is then depleted or when the
    /// next component is a preserved semicolon token. Any other next component is logged against
    /// its own range and yields null. In both cases that component is consumed, so a trailing
    /// semicolon is used up.
    /// </summary>
    private static T ParseComponentForRequiredEndOfSource<T>(CssTokenReader inputSource, ComponentValue component, T resultObject, ItemCollection3 errors)
        where T : class, IVersionedItem
    {
        inputSource.ConsumeWhitespace();

        if (!inputSource.IsDepleted)
        {
            var result = inputSource.Consume();
            if ((ComponentValueType.Preserved == result.ReadContentType()) && (CssTokenType.SemicolonToken == result.GetPreservedToken().Shape))
            {
                return resultObject;
            }
            else
            {
                errors.Add(new ParseError(result.Range, $"After valid entity '{component.ReadContentType()}' with value '{component}' a Preserved Semicolon token or EOF is expecting, while actually is entity '{result.ReadContentType()}' with value '{result}'"));
                return default;
            }
        }
        else
        {
            return resultObject;
        }
    }

    /// <summary>
    /// Parse CSS margin value from token reader
    /// </summary>
    /// <param name="inputSource">Simple block source from which to parse margin</param>
    /// <param name="errors">Errors container for publishing parsing errors</param>
    /// <returns>Parsed CSS margin or null if parsing was not successful</returns>
    private static CssLength? ParseAllCssMarginList(CssTokenReader inputSource, ItemCollection3 errors)
    {
        if (inputSource == null)
            throw new ArgumentNullException(nameof(inputSource));
        if (errors == null)
            throw new ArgumentNullException(nameof(errors));

        inputSource.ConsumeWhitespace();

        // A null result means nothing was left after the whitespace, so the error is reported
        // against the range of the whole source.
        var currentValue = inputSource.Consume();
        if (currentValue == null)
        {
            errors.Add(new ParseError(inputSource.Range, "Margin value is missing, because Simple block source is depleted"));
            return default;
        }

        if (currentValue.ReadContentType() == ComponentValueType.FunctionBlock)
        {
            errors.Add(new ParseError(currentValue.Range, $"Margin value must by only a Preserved token, but not the Function block '{currentValue.GetFunctionBlock()}'"));
            return default;
        }

        if (currentValue.ReadContentType() == ComponentValueType.SimpleBlock)
        {
            errors.Add(new ParseError(currentValue.Range, $"Margin value must by only a Preserved token, but not the Simple block '{currentValue.GetSimpleBlock()}'"));
            return default;
        }

        // From here on the component is a preserved token, and its Shape selects one of the
        // accepted forms below.
        var token = currentValue.GetPreservedToken();
        if (CssTokenType.PercentageToken == token.Shape)
        {
            // A percentage keeps its numeric value with the Percent unit, so "50%" becomes a
            // margin of 50 Percent.
            return CssLength.CreateMargin(CssLength2.Create(((PercentageTokenKind)token).Value, CssLength2.Unit.Percent));
        }

        if (CssTokenType.DimensionToken == token.Shape)
        {
            var dimensionToken = (NamedToken)token;
            // Unrecognised unit text maps to Unknown and is reported rather than given a unit.
            var unit = CssLength2.ParseUnit(dimensionToken.GetLabel());
            if (unit == CssLength2.Unit.Unknown)
            {
                errors.Add(new ParseError(dimensionToken.Range, $"Unit value '{dimensionToken.GetLabel()}' of the Dimension token '{dimensionToken}' is invalid"));
                return default;
            }

            return CssLength.CreateMargin(CssLength2.Create(dimensionToken.Value, unit));
        }

        if (CssTokenType.NumberToken == token.Shape)
        {
            var numberToken = (NumericTokenNode)token;
            // Only zero may omit a unit: "0" becomes CssLength2.Zero, while "5" is rejected.
            if (!numberToken.Value.IsZero())
            {
                errors.Add(new ParseError(numberToken.Range, $"Margin value cannot be a unitless non-zero number '{numberToken}'"));
                return default;
            }

            return CssLength.CreateMargin(CssLength2.Zero);
        }

        if (CssTokenType.IdentToken == token.Shape)
        {
            var identToken = (IdentifierToken2)token;
            // Ordinal, case-insensitive comparison, so "AUTO" is accepted as well.
            if (string.Equals("auto", identToken.GetName(), StringComparison.OrdinalIgnoreCase))
                return CssLength.Full;

            // Any identifier other than auto, in any letter case, is rejected here.
            errors.Add(new ParseError(identToken.Range, $"Margin value contains an Ident token with value '{identToken.GetName()}', while only an 'auto' keyword is allowed"));
            return default;
        }

        // Every token shape that is not handled above ends up here.
        errors.Add(new ParseError(token.Range, $"Margin value contains a prohibited token of type '{token.Shape}' and value '{token}'"));
        return default;
    }
}
