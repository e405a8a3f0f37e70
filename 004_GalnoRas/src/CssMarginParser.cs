/*
 * Reads one CSS margin value from a component-value stream. ParseMargin skips leading whitespace
 * and takes a single entity. It accepts a percentage, a dimension with a known unit, a unitless
 * zero or the 'auto' keyword, and turns it into a LengthOrAuto. Any other entity is reported
 * through the error reporter and gives null. FinalizeValidEntity checks that only whitespace
 * followed by a semicolon or the end of input comes after an accepted entity.
 */
using System;

internal static class CssMarginParser
{
    /// <summary>
    /// Takes the entity and its input simple block source produced by the simple block consuming and provides it further to the caller
    /// if this entity should be followed by the semicolon preserved token or the end-of-file.
    /// </summary>
    private static T FinalizeValidEntity<T>(CssValueParser3 inputSource, ComponentValue2 entity, T valueHolder, ErrorReporter3 errors) where T : class, IValueItem
    {
        // Whitespace is skipped first, so a value followed only by spaces still counts as reaching
        // the end.
        inputSource.CountWhitespace();
        if (inputSource.IsAtEnd())
        {
            return valueHolder;
        }

        ComponentValue2 nextEntity = inputSource.Next();
        if (nextEntity.GetContentType() == ComponentValue2.ContentType2.Token && nextEntity.GetToken().ValueKind == CssTokenKind.SemicolonToken)
        {
            // Stepping back one entity leaves the semicolon unconsumed, so the caller still sees
            // where the declaration ends.
            inputSource.Rewind(1);
            return valueHolder;
        }

        errors.Report(new ErrorDetails(nextEntity.Source, string.Format(
            "After valid entity '{0}' with value '{1}' a Preserved Semicolon token or EOF is expecting, while actually is entity '{2}' " +
            "with value '{3}'", entity.GetContentType(), entity.ToString(), nextEntity.GetContentType(), nextEntity.ToString())));
        // Null means rejection; the error has already been reported, so callers only need to check
        // for null.
        return null;
    }

    /// <summary>
    /// Parses the specified input source according to 'Box-Margin-Grammar'
    /// </summary>
    /// <param name="inputSource">The input source.</param>
    /// <exception cref="System.ArgumentNullException">inputSource</exception>
    private static System.Nullable<LengthOrAuto> ParseMargin(CssValueParser3 inputSource, ErrorReporter3 errors)
    {
        if (inputSource == null)            
            throw new System.ArgumentNullException("inputSource");            

        if (errors == null)            
            throw new System.ArgumentNullException("errors");            

        // Skipping whitespace first lets " 10px" parse the same way as "10px".
        inputSource.CountWhitespace();

        var entity = inputSource.Next();
        // A null entity means the stream ran out before any value appeared.
        if (entity == null)
        {
            errors.Report(new ErrorDetails(inputSource.Source, "Margin value is missing, because Simple block source is depleted"));
            return null;
        }

        if (entity.GetContentType() == ComponentValue2.ContentType2.FunctionBlock)
        {
            errors.Report(new ErrorDetails(entity.Source, string.Format("Margin value must by only a Preserved token, but not the Function block '{0}'", entity.GetFunctionBlock().ToString())));
            return null;
        }

        // Blocks are rejected here, so from the GetToken call below the entity is always a plain
        // token.
        if (entity.GetContentType() == ComponentValue2.ContentType2.SimpleBlock)
        {
            errors.Report(new ErrorDetails(entity.Source, string.Format("Margin value must by only a Preserved token, but not the Simple block '{0}'", entity.GetSimpleBlock().ToString())));
            return null;
        }

        var token = entity.GetToken();
        if (token.ValueKind == CssTokenKind.PercentageToken)
        {
            // A percentage keeps its number and takes the Percent unit, so "25%" becomes a Length
            // of 25 Percent.
            return new System.Nullable<LengthOrAuto>(LengthOrAuto.FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.FromCssNumber(((PercentageValue)token).GetNumericValue(), GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.Unit.Percent)));
        }

        if (token.ValueKind == CssTokenKind.DimensionToken)
        {
            var dimensionToken = (LabeledNode)token;
            // The unit is looked up by the dimension's label, so "12px" looks up "px"; a label
            // with no match yields Unknown and is rejected below.
            GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.Unit unit = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.GetUnitFromName(dimensionToken.GetLabel());
            if (unit == GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.Unit.Unknown)
            {
                errors.Report(new ErrorDetails(dimensionToken.Source, string.Format("Unit value '{0}' of the Dimension token '{1}' is invalid", dimensionToken.GetLabel(), dimensionToken.ToString())));
                return null;
            }

            return new System.Nullable<LengthOrAuto>(LengthOrAuto.FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.FromCssNumber(dimensionToken.GetNumericValue(), unit)));
        }

        if (token.ValueKind == CssTokenKind.NumberToken)
        {
            NumberLiteral naBytes = (NumberLiteral)token;
            // CSS allows a bare number only when it is zero, so "0" passes and "5" is reported.
            if (!naBytes.GetNumericValue().IsZero())
            {
                errors.Report(new ErrorDetails(naBytes.Source, string.Format("Margin value cannot be a unitless non-zero number '{0}'", naBytes.ToString())));
                return null;
            }

            return new System.Nullable<LengthOrAuto>(LengthOrAuto.FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero));
        }

        if (token.ValueKind == CssTokenKind.IdentToken)
        {
            // Any identifier other than "auto" falls through to the error report below.
            IdentifierToken declaration = (IdentifierToken)token;
            // Ordinal, case-insensitive comparison: "AUTO" is accepted.
            if (string.Equals("auto", declaration.GetLabel(), StringComparison.OrdinalIgnoreCase))
            {
                return new System.Nullable<LengthOrAuto>(LengthOrAuto.Auto);
            }

            errors.Report(new ErrorDetails(
                declaration.Source,
                string.Format("Margin value contains an Ident token with value '{0}', while only an 'auto' keyword is allowed", declaration.GetLabel())));
            return null;
        }

        // Any token kind not handled above is rejected, with its kind and text in the message.
        errors.Report(new ErrorDetails(token.Source,
            string.Format("Margin value contains a prohibited token of type '{0}' and value '{1}'", token.ValueKind.ToString(), token.ToString())));
        return null;
    }
}
