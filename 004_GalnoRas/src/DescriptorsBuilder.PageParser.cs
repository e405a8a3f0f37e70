using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// Separates logic of only Page at-rule parsing.
/// </summary>
internal static class PageSizeParser2
{
    #region Methods
    #region · Private ·

    /// <summary>
    /// Parses value of the size CSS descriptor for the @page at-rule.
    /// </summary>
    /// <param name="sharedLexer">The shared parser instance to take tokens from.</param>
    /// <param name="logger">The logger instance for the current parsing process</param>
    /// <seealso href="https://www.w3.org/TR/css-page-3/#page-size-prop"/>
    /// <returns>
    /// Parsed page size or <see langword="null"/> if parsing went wrong.
    /// </returns>
    internal static PageSelector.PageSizeValue? ParseSize(CssValueParser3 sharedLexer, ErrorReporter3 logger)
    {
        // This count is kept only for the message in the lone-semicolon case below.
        var emptyWhiteSpacesCount = sharedLexer.CountWhitespace();

        // If there are no tokens at all, the value cannot be parsed.
        if (sharedLexer.IsAtEnd())
        {
            logger.Report(new ErrorDetails(sharedLexer.Source, $"Value of 'size' CSS descriptor is truncated and completely empty"));
            return null;
        }

        //Read first component value
        var firstComponentValue = sharedLexer.Next();
        // If this component value is not a preserved token - we do not know how to read other token(s) from it
        if (firstComponentValue.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
        {
            logger.Report(new ErrorDetails(firstComponentValue.Source, $"Only preserved tokens are allowed in the value of 'size' descriptor for the @page at-rule, while actual first Component Value is a '{firstComponentValue.GetContentType().ToString()}' with value '{firstComponentValue.ToString()}'"));
            return null;
        }


        #region Case #1: empty value, only semicolon
        // Reached when the value holds only whitespace before the semicolon, e.g. "size: ;".
        if (firstComponentValue.GetToken().ValueKind == CssTokenKind.SemicolonToken)
        {
            // If first token after whitespaces is a semicolon - means that only whitespaces were found.
            // The semicolon is left for the caller.
            sharedLexer.Rewind(1);

            logger.Report(new ErrorDetails(
                firstComponentValue.Source,
                $"Value of 'size' CSS descriptor is completely empty and contains '{emptyWhiteSpacesCount}' whitespace(s) before trailing semicolon"));
            return null;
        }
        #endregion

        #region Case #2: Orientation and then optional page size
        #region Case #3: Possibly page size and then optional orientation
        if (firstComponentValue.GetToken().ValueKind == CssTokenKind.IdentToken)
        {
            // The keywords below are compared case-insensitively, so "LANDSCAPE" and "Auto" are
            // accepted.
            var ident = ((IdentifierToken)firstComponentValue.GetToken()).GetLabel();

            //It is an orientation specified outside - how lucky!
            if (string.Equals("auto", ident, StringComparison.OrdinalIgnoreCase))
            {
                return ParseRestOfString(sharedLexer, logger, PageSelector.PageSizeValue.Default);
            }
            else if (string.Equals("portrait", ident, StringComparison.OrdinalIgnoreCase))
            {
                // An orientation may be followed by one named size, e.g. "landscape A4".
                return ParseRestOfString(sharedLexer, logger, PageSelector.PageSizeValue.PageOrientation2.Portrait);
            }
            else if (string.Equals("landscape", ident, StringComparison.OrdinalIgnoreCase))
            {
                return ParseRestOfString(sharedLexer, logger, PageSelector.PageSizeValue.PageOrientation2.Landscape);
            }

            //In that case there can be only one ident - a real page size.
            {
                // A named size comes first here and may be followed by one orientation, e.g. "A4
                // portrait". An unknown name gives Unspecified and falls through to the error
                // below.
                var pageSizeFromIdent = PageSelector.PageSize2.FromName(ident);

                if (pageSizeFromIdent != PageSelector.PageSize2.Unspecified)
                    return ParseRestOfString(sharedLexer, logger, pageSizeFromIdent);
            }

            logger.Report(new ErrorDetails(
                firstComponentValue.GetToken().Source,
                $"Value '{ident}' of the first Ident token in the value of 'size' descriptor for the @page at-rule is invalid"));

            return null;
        }

        // Only non-negative lengths with a known unit are accepted, either one or two, e.g.
        // "210mm" or "210mm 297mm".
        if (firstComponentValue.GetToken().ValueKind == CssTokenKind.DimensionToken)
        {
            var dimensionToken = (LabeledNode)firstComponentValue.GetToken();

            //One non-negative dimension
            if (dimensionToken.GetNumericValue().GetSign() == NumericValue.Sign2.Minus)
            {
                logger.Report(new ErrorDetails(
                    firstComponentValue.GetToken().Source,
                    $"First Dimension token in the value of 'size' descriptor for the @page at-rule has negative value '{dimensionToken.ToString()}'"));
                return null;
            }

            var firstDimension = Length.GetUnitFromName(dimensionToken.GetLabel());
            if (firstDimension == Length.Unit.Unknown)
            {
                logger.Report(new ErrorDetails(
                    firstComponentValue.GetToken().Source,
                    $"First Dimension token in the value of 'size' descriptor for the @page at-rule has invalid unit name '{dimensionToken.ToString()}'"));
                return null;
            }

            var firstLength = Length.FromCssNumber(dimensionToken.GetNumericValue(), firstDimension);

            // Skips the whitespace between the first length and whatever follows it.
            sharedLexer.CountWhitespace();

            // A single length at the end of input is a complete value.
            if (sharedLexer.IsAtEnd())
                return PageSelector.PageSizeValue.Create(firstLength);

            var secondComponentValue = sharedLexer.Next();
            if (secondComponentValue.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
            {
                logger.Report(new ErrorDetails(secondComponentValue.Source, $"Only preserved tokens are allowed in the value of 'size' descriptor for the @page at-rule, and first token is a valid Dimension token '{dimensionToken.ToString()}', while actual second Component Value is a '{secondComponentValue.GetContentType().ToString()}' with value '{secondComponentValue.ToString()}'"));
                return null;
            }

            //If we have only one dimension in the value of size descriptor for the @page at-rule and if the rest of input is an empty whitespace (and semicolon) - return the abstract size
            if (secondComponentValue.GetToken().ValueKind == CssTokenKind.SemicolonToken)
            {
                // The semicolon is left for the caller.
                sharedLexer.Rewind(1);

                return PageSelector.PageSizeValue.Create(firstLength);
            }

            // Lengths cannot be mixed with keywords, so "210mm landscape" is reported here.
            if (secondComponentValue.GetToken().ValueKind != CssTokenKind.DimensionToken)
            {
                logger.Report(new ErrorDetails(
                    secondComponentValue.Source,
                    $"First token in the value of 'size' descriptor for the @page at-rule is a valid Dimension token '{dimensionToken.ToString()}', so second token must be a Dimension token too, while actually is a '{secondComponentValue.GetToken().ValueKind.ToString()}' token with '{secondComponentValue.GetToken().ToString()}' value"));
                return null;
            }

            //One non-negative dimension
            var secondDimensionToken = (LabeledNode)secondComponentValue.GetToken();
            if (secondDimensionToken.GetNumericValue().GetSign() == NumericValue.Sign2.Minus)
            {
                logger.Report(new ErrorDetails(
                    secondDimensionToken.Source,
                    $"First Dimension token in the value of 'size' descriptor for the @page at-rule is valid '{dimensionToken.ToString()}', but second has negative value '{secondDimensionToken.ToString()}'"));
                return null;
            }

            var secondDimension = Length.GetUnitFromName(secondDimensionToken.GetLabel());
            if (secondDimension == Length.Unit.Unknown)
            {
                logger.Report(new ErrorDetails(
                    secondDimensionToken.Source,
                    $"First Dimension token in the value of 'size' descriptor for the @page at-rule is valid '{dimensionToken.ToString()}', but second has invalid unit name '{secondDimensionToken.ToString()}'"));
                return null;
            }

            var secondLength = Length.FromCssNumber(secondDimensionToken.GetNumericValue(), secondDimension);

            // After two lengths only the end of input or a semicolon may follow, so "210mm 297mm
            // 5mm" is reported at "5mm".
            return ParseRestOfString(sharedLexer, logger, PageSelector.PageSizeValue.Create(firstLength, secondLength));
        }

        logger.Report(new ErrorDetails(firstComponentValue.Source, $"Only Ident or Dimension Preserved tokens are allowed in the value of 'size' descriptor for the @page at-rule, while actual first Preserved token is of '{firstComponentValue.GetToken().ValueKind.ToString()}' type and with value '{firstComponentValue.GetToken().ToString()}'"));
        return null;

        #endregion
        #endregion
    }

    /// <summary>
    /// Parses the rest of value (after whitespace(s)) after orientation value at the beginning of the 'size' descriptor for the @page at-rule.
    /// </summary>
    /// <param name="sharedLexer">The shared parser instance to take tokens from.</param>
    /// <param name="logger">The logger instance for the current parsing process</param>
    /// <param name="firstComponent">First parsed page size component.</param>
    /// <returns>Parsed size or <see langword="null"/> if parsing went wrong.</returns>
    private static PageSelector.PageSizeValue? ParseRestOfString(CssValueParser3 sharedLexer, ErrorReporter3 logger, PageSelector.PageSizeValue.PageOrientation2 firstComponent)
    {
        // Skips the whitespace after the orientation keyword.
        sharedLexer.CountWhitespace();

        if (sharedLexer.IsAtEnd())
            return PageSelector.PageSizeValue.Create(firstComponent);

        // The semicolon is peeked rather than read so it stays for the caller, as with the Rewind
        // in ParseSize.
        if (sharedLexer.PeekToken().GetContentType() == ComponentValue2.ContentType2.PreservedToken
            && sharedLexer.PeekToken().GetToken().ValueKind == CssTokenKind.SemicolonToken)
            return PageSelector.PageSizeValue.Create(firstComponent);

        var secondComponentValue = sharedLexer.Next();
        // So, orientation was specified and there MUST BE EXACTLY ONE Ident with concrete and named page size
        if (secondComponentValue.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
        {
            logger.Report(new ErrorDetails(
                secondComponentValue.Source,
                $"Value of 'size' descriptor for the @page at-rule starts from valid orientation '{firstComponent.ToString()}', but then is followed by a '{secondComponentValue.GetContentType().ToString()}' entity with '{secondComponentValue.ToString()}' value, while only Preserved Token is allowed"));
            return null;
        }

        if (secondComponentValue.GetToken().ValueKind != CssTokenKind.IdentToken)
        {
            logger.Report(new ErrorDetails(
                secondComponentValue.Source,
                $"Value of 'size' descriptor for the @page at-rule starts from valid orientation '{firstComponent.ToString()}', but then is followed by a preserved token of '{secondComponentValue.GetToken().ValueKind.ToString()}' type and '{secondComponentValue.GetToken().ToString()}' value, while only Ident Token with one of predefined sizes is allowed"));
            return null;
        }

        // Only a named size may follow an orientation. Two orientations, e.g. "portrait
        // landscape", fail the lookup below.
        var secondComponent = ((IdentifierToken)secondComponentValue.GetToken()).GetLabel();
        var pageSize = PageSelector.PageSize2.FromName(secondComponent);

        if (pageSize == PageSelector.PageSize2.Unspecified)
        {
            logger.Report(new ErrorDetails(
                secondComponentValue.Source,
                $"Value of 'size' descriptor for the @page at-rule starts from valid orientation '{firstComponent.ToString()}', but then is followed by an Ident token with '{secondComponent}' value, which cannot be recognized as a proper predefined page size value"));
            return null;
        }

        // The combined value goes to the overload that takes a complete value, so "landscape A4
        // portrait" is reported at "portrait".
        return ParseRestOfString(sharedLexer, logger, PageSelector.PageSizeValue.Create(pageSize, firstComponent));
    }

    /// <summary>
    /// Parses the rest of value (after whitespace(s)) after predefined size value at the beginning of the 'size' descriptor for the @page at-rule.
    /// </summary>
    /// <param name="sharedLexer">The shared parser instance to take tokens from.</param>
    /// <param name="logger">The logger instance for the current parsing process</param>
    /// <param name="firstComponent">First parsed page size component.</param>
    /// <returns>Parsed size or <see langword="null"/> if parsing went wrong.</returns>
    private static PageSelector.PageSizeValue? ParseRestOfString(CssValueParser3 sharedLexer, ErrorReporter3 logger, PageSelector.PageSize2 firstComponent)
    {
        // Skips the whitespace after the named size.
        sharedLexer.CountWhitespace();

        if (sharedLexer.IsAtEnd())
            return PageSelector.PageSizeValue.Create(firstComponent);

        // As in the orientation overload, the semicolon is only peeked so the caller can consume
        // it.
        if (sharedLexer.PeekToken().GetContentType() == ComponentValue2.ContentType2.PreservedToken
            && sharedLexer.PeekToken().GetToken().ValueKind == CssTokenKind.SemicolonToken)
            return PageSelector.PageSizeValue.Create(firstComponent);

        var secondComponentValue = sharedLexer.Next();
        // So, predefined size was specified and there MUST BE EXACTLY ONE Ident with orientation
        if (secondComponentValue.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
        {
            logger.Report(new ErrorDetails(
                secondComponentValue.Source,
                $"Value of 'size' descriptor for the @page at-rule starts from valid predefined size '{firstComponent.ToString()}', but then is followed by a '{secondComponentValue.GetContentType().ToString()}' entity with '{secondComponentValue.ToString()}' value, while only Preserved Token is allowed"));
            return null;
        }

        if (secondComponentValue.GetToken().ValueKind != CssTokenKind.IdentToken)
        {
            logger.Report(new ErrorDetails(
                secondComponentValue.Source,
                $"Value of 'size' descriptor for the @page at-rule starts from valid predefined size '{firstComponent.ToString()}', but then is followed by a preserved token of '{secondComponentValue.GetToken().ValueKind.ToString()}' type and '{secondComponentValue.GetToken().ToString()}' value, while only Ident Token with one of orientation values is allowed"));
            return null;
        }

        var secondComponent = ((IdentifierToken)secondComponentValue.GetToken()).GetLabel();
        // Only "portrait" and "landscape" may follow a size. "auto" after a size, e.g. "A4 auto",
        // is reported below.
        if (string.Equals("portrait", secondComponent, StringComparison.OrdinalIgnoreCase))
        {
            return ParseRestOfString(sharedLexer, logger, PageSelector.PageSizeValue.Create(firstComponent, PageSelector.PageSizeValue.PageOrientation2.Portrait));
        }
        else if (string.Equals("landscape", secondComponent, StringComparison.OrdinalIgnoreCase))
        {
            // Passes on to the complete-value overload, so "A4 landscape A5" is reported at "A5".
            return ParseRestOfString(sharedLexer, logger, PageSelector.PageSizeValue.Create(firstComponent, PageSelector.PageSizeValue.PageOrientation2.Landscape));
        }

        logger.Report(new ErrorDetails(
            secondComponentValue.Source,
            $"Value of 'size' descriptor for the @page at-rule starts from valid predefined size '{firstComponent.ToString()}', but then is followed by an Ident token with '{secondComponent}' value, which cannot be recognized as a proper orientation value ('portrait' or 'landscape')"));
        return null;
    }

    /// <summary>
    /// Parses the rest of value (after whitespace(s)) after whole page size value at the beginning of the 'size' descriptor for the @page at-rule.
    /// </summary>
    /// <param name="sharedLexer">The shared parser instance to take tokens from.</param>
    /// <param name="logger">The logger instance for the current parsing process</param>
    /// <param name="firstAndComplete">First parsed page size component.</param>
    /// <returns>Parsed size or <see langword="null"/> if parsing went wrong.</returns>
    private static PageSelector.PageSizeValue? ParseRestOfString(CssValueParser3 sharedLexer, ErrorReporter3 logger, PageSelector.PageSizeValue firstAndComplete)
    {
        // Terminal step: whatever preceded is complete, and only trailing whitespace, then end of
        // input or a semicolon, may follow.
        sharedLexer.CountWhitespace();

        if (sharedLexer.IsAtEnd())
            return firstAndComplete;

        if (sharedLexer.PeekToken().GetContentType() == ComponentValue2.ContentType2.PreservedToken
            && sharedLexer.PeekToken().GetToken().ValueKind == CssTokenKind.SemicolonToken)
            return firstAndComplete;

        // Peeked, not read, so the extra token stays in the lexer for the caller.
        var extraComponentValue = sharedLexer.PeekToken();
        logger.Report(new ErrorDetails(
            extraComponentValue.Source,
            $"There is a valid value of a 'size' descriptor for the @page at-rule ('{firstAndComplete.GetStringInOriginalFormat()}'), but it should be followed by EOF or semicolon, while actually is followed by an entity of type '{sharedLexer.PeekToken().GetContentType().ToString()}' and value '{sharedLexer.PeekToken().ToString()}'"));
        return null;
    }
    #endregion
    #endregion
}
