/*
 * Parses the value of a 'clip-path' CSS declaration from a stream of component values into a
 * ClipPath2, reporting problems through ErrorReporter3 and returning null on failure.
 * ParseClipPath branches on the first non-whitespace entity. That entity is either a url() token,
 * a keyword, a geometry-box keyword optionally followed by a shape function, or a shape function
 * optionally followed by a geometry box. Shape functions go through ParseBasicShape, and polygon()
 * arguments are read by ParsePolygon and TryParseCoordinate over a separate parser. Successful
 * paths end at end of input or just before a semicolon, which is rewound so the caller still sees
 * it; CompleteClipPath checks this for the paths that use it.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// Contains methods that may be used for processing of entities in CSS values of individual declarations.
/// </summary>
internal static class ClipPathParser2
{
    /// <summary>
    /// Reads from the parser's current position and returns null whenever it reports an error or a
    /// shape comes back null. Example: "polygon(0 0, 10px 5px) border-box;" takes the
    /// function-block branch, parses the polygon, reads border-box as the box and stops in front of
    /// the semicolon.
    /// </summary>
    internal static ClipPath2 ParseClipPath(CssValueParser3 parser, ErrorReporter3 errors)
    {
        // Leading whitespace is skipped; its count only appears in the empty-value message below.
        int whitespaceCount = parser.CountWhitespace();

        // Only whitespace was present, so the declaration has no value at all.
        if (parser.IsAtEnd())
        {
            string message = string.Format("Value of 'clip-path' CSS declaration is truncated and completely empty");
            errors.ReportError(new ErrorDetails(parser.Source(), message));
            return null;
        }

        ComponentValue2 first = parser.Next();

        if (first.GetContentType() == ComponentValue2.ContentType2.Preserved)
        {
            // A semicolon first means an empty value; rewinding puts the semicolon back for
            // whatever consumes the declaration terminator.
            if (first.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
            {
                parser.Rewind(1);
                string message = string.Format("Value of 'clip-path' declaration is completely empty and contains '{0}' whitespace(s) before trailing semicolon", whitespaceCount);
                errors.ReportError(new ErrorDetails(first.Source(), message));
                return null;
            }
            else if (first.GetToken().ValueKind() == CssTokenKind.UrlToken)
            {
                CssUrlToken urlToken = (CssUrlToken)first.GetToken();

                // An empty url() label is reported separately from a label that Uri.TryCreate
                // cannot parse.
                if (TextDirectionAlt.IsEmpty(urlToken.GetLabel()))
                {
                    string message = string.Format("First token is an url() function, but its value is empty");
                    errors.ReportError(new ErrorDetails(urlToken.Source(), message));
                    return null;
                }

                Uri uri;
                // RelativeOrAbsolute accepts both relative references such as "shapes.svg#a" and
                // absolute URIs.
                if (!Uri.TryCreate(urlToken.GetLabel(), UriKind.RelativeOrAbsolute, out uri))
                {
                    string message = string.Format("First token is an url() function, but its value '{0}' cannot be parsed as valid URI", urlToken.GetLabel());
                    errors.ReportError(new ErrorDetails(urlToken.Source(), message));
                    return null;
                }

                ClipPath2 clipPath1 = ClipPath2.MakeUri(uri);
                // A URL must be the whole value, so only whitespace and an optional semicolon may
                // follow it.
                return CompleteClipPath(parser, first, clipPath1, errors);
            }
            else if (first.GetToken().ValueKind() == CssTokenKind.IdentToken)
            {
                // Keywords are matched case-insensitively, so "NONE" and "none" give the same
                // result.
                StringComparison comparison = StringComparison.OrdinalIgnoreCase;
                IdentifierToken identToken = (IdentifierToken)first.GetToken();
                string ident = identToken.GetLabel();
                ClipPath2 value1 = null;

                // Each of these four keywords maps to a preset ClipPath2 value and, like a URL,
                // must stand alone apart from trailing whitespace or a semicolon.
                if (string.Equals("none", ident, comparison))
                {
                    value1 = ClipPath2.Default;
                }
                else if (string.Equals("inherit", ident, comparison))
                {
                    value1 = ClipPath2.Circle;
                }
                else if (string.Equals("initial", ident, comparison))
                {
                    value1 = ClipPath2.Ellipse;
                }
                else if (string.Equals("unset", ident, comparison))
                {
                    value1 = ClipPath2.Polygon;
                }

                if (value1 != null)
                {
                    return CompleteClipPath(parser, first, value1, errors);
                }

                // Any other identifier must be a geometry box, which may stand alone or be
                // followed by one shape function.
                ClipPath2.ReferenceBox? prefixBox = ParseGeometryBox(identToken);
                if (prefixBox == null)
                {
                    string message = string.Format("1st Ident token should contain one of 'none', global values, or geometry-box value, but contains invalid value '{0}'", ident);

                    errors.ReportError(new ErrorDetails(identToken.Source(), message));
                    return null;
                }

                // WHITESPACE*
                parser.CountWhitespace();

                // A geometry box with nothing after it is already a complete value.
                if (parser.IsAtEnd())
                {
                    return ClipPath2.MakePrefixValueOnly(prefixBox.Value);
                }

                ComponentValue2 next = parser.Next();

                // After the box, a semicolon ends the value; any other Preserved token falls
                // through to the error below.
                if (next.GetContentType() == ComponentValue2.ContentType2.Preserved)
                {
                    if (next.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
                    {
                        parser.Rewind(1);
                        return ClipPath2.MakePrefixValueOnly(prefixBox.Value);
                    }
                }
                else if (next.GetContentType() == ComponentValue2.ContentType2.FunctionBlock)
                {
                    // A null shape ends the whole parse with null; no message is added here.
                    ICssValue2 shape = ParseBasicShape(next.GetFunction(), errors);
                    if (shape == null)
                    {
                        return null;
                    }

                    // Box-then-shape is stored in the same MakePrefixGeo form as shape-then-box
                    // further down.
                    ClipPath2 clipPath1 = ClipPath2.MakePrefixGeo(prefixBox.Value, shape);
                    return CompleteClipPath(parser, next, clipPath1, errors);
                }

                // Reached for a Preserved token other than a semicolon and for any entity that is
                // neither Preserved nor a function block.
                string message1 = string.Format("1st parameter is valid geometry-box value '{0}', and 2nd should be a function block or semicolon, but actually is entity '{1}' with value '{2}'", prefixBox.Value, next.GetContentType(), next.ToString());
                errors.ReportError(new ErrorDetails(next.Source(), message1));
                return null;
            }

            // A Preserved token of any other kind, for example a number, cannot start the value.
            string message2 = string.Format("1st Preserved token should be Ident token or Url token, but not a '{0}' token with '{1}' value", first.GetToken().ValueKind(), first.GetToken().ToString());
            errors.ReportError(new ErrorDetails(first.Source(), message2));
            return null;
        }

        // A shape function first; it may be followed by one geometry-box identifier.
        if (first.GetContentType() == ComponentValue2.ContentType2.FunctionBlock)
        {
            ICssValue2 shape = ParseBasicShape(first.GetFunction(), errors);
            if (shape == null)
            {
                return null;
            }

            // WHITESPACE*
            parser.CountWhitespace();

            if (parser.IsAtEnd())
            {
                return ClipPath2.MakeFunctionOnly(shape);
            }

            ComponentValue2 next = parser.Next();

            // After a shape only a Preserved token is accepted; a semicolon is rewound and ends
            // the value, and any other entity type fails at once.
            if (next.GetContentType() == ComponentValue2.ContentType2.Preserved)
            {
                if (next.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
                {
                    parser.Rewind(1);
                    return ClipPath2.MakeFunctionOnly(shape);
                }
            }
            else
            {
                string message = string.Format("1st parameter is valid basic shape '{0}', and 2nd should be a Preserved token with geometetry-box value or semicolon, but actually is entity '{1}' with value '{2}'", shape.SerializeDefault(), next.GetContentType(), next.ToString());
                errors.ReportError(new ErrorDetails(next.Source(), message));
                return null;
            }

            // Any other Preserved token must be an identifier naming the geometry box.
            if (next.GetToken().ValueKind() != CssTokenKind.IdentToken)
            {
                string message = string.Format("1st parameter is valid basic shape '{0}', and 2nd should be an Ident token with geometry-box value or Semicolon token, but actually is token of type '{1}' and value '{2}'", shape.SerializeDefault(), next.GetToken().ValueKind(), next.GetToken().ToString());
                errors.ReportError(new ErrorDetails(next.GetToken().Source(), message));
                return null;
            }

            IdentifierToken identGeoBoxToken = (IdentifierToken)next.GetToken();

            ClipPath2.ReferenceBox? geometryBox = ParseGeometryBox(identGeoBoxToken);
            if (geometryBox == null)
            {
                string message = string.Format("1st parameter is valid basic shape '{0}', and 2nd Ident token should contain valid geometry-box value, but actually contains invalid value '{1}'", shape.SerializeDefault(), identGeoBoxToken.GetLabel());
                errors.ReportError(new ErrorDetails(identGeoBoxToken.Source(), message));
                return null;
            }

            // Because both orders reach MakePrefixGeo, "polygon(...) content-box" and "content-box
            // polygon(...)" give equal results.
            ClipPath2 clipPath = ClipPath2.MakePrefixGeo(geometryBox.Value, shape);
            return CompleteClipPath(parser, next, clipPath, errors);
        }

        // Any first entity other than a token or a function, such as a simple block, is rejected.
        string message3 = string.Format("1st entity should be Preserved token or Function block, but not '{0}' with value '{1}'", first.GetContentType(), first.ToString());
        errors.ReportError(new ErrorDetails(first.Source(), message3));
        return null;
    }

    /// <summary>
    /// Maps a geometry-box keyword, matched case-insensitively, to its ReferenceBox. Returns null
    /// without reporting for any other word, so each caller writes its own message. A null token
    /// throws instead.
    /// </summary>
    private static ClipPath2.ReferenceBox? ParseGeometryBox(IdentifierToken token)
    {
        if (token == null)
        {
            throw new ArgumentNullException("input");
        }

        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        string value = token.GetLabel();

        if (string.Equals("margin-box", value, comparison))
        {
            return ClipPath2.ReferenceBox.MarginBox;
        }
        else if (string.Equals("border-box", value, comparison))
        {
            return ClipPath2.ReferenceBox.BorderBox;
        }
        else if (string.Equals("padding-box", value, comparison))
        {
            return ClipPath2.ReferenceBox.PaddingBox;
        }
        else if (string.Equals("content-box", value, comparison))
        {
            return ClipPath2.ReferenceBox.ContentBox;
        }
        else if (string.Equals("fill-box", value, comparison))
        {
            return ClipPath2.ReferenceBox.FillBox;
        }
        else if (string.Equals("stroke-box", value, comparison))
        {
            return ClipPath2.ReferenceBox.StrokeBox;
        }
        else if (string.Equals("view-box", value, comparison))
        {
            return ClipPath2.ReferenceBox.ViewBox;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Checks the argument list before the function name, so an empty call is reported as empty
    /// whatever its name.
    /// </summary>
    private static ICssValue2 ParseBasicShape(FunctionExpression function, ErrorReporter3 errors)
    {
        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        string functionName = function.GetName().GetLabel();

        if (SequenceUtilities.IsNullOrEmpty<ComponentValue2>(function.GetArguments()))
        {
            string message = string.Format("Value of '{0}' function is completely empty", functionName);
            errors.ReportError(new ErrorDetails(function.Source(), message));
            return null;
        }

        if (string.Equals("inset", functionName, comparison))
        {
            return null;
        }
        else if (string.Equals("circle", functionName, comparison))
        {
            return null;
        }
        else if (string.Equals("ellipse", functionName, comparison))
        {
            return null;
        }
        else if (string.Equals("polygon", functionName, comparison))
        {
            // The polygon arguments get their own parser, so the outer parser's position is
            // unaffected.
            return ParsePolygon(function.GetArguments(), errors);
        }
        else if (string.Equals("path", functionName, comparison))
        {
            return null;
        }
        else
        {
            // Names outside the recognized set are reported here and yield null.
            string message = string.Format("Only inset(), circle(), ellipse, polygon(), and path() function names are allowed, but not '{0}'", functionName);
            errors.ReportError(new ErrorDetails(function.Source(), message));
            return null;
        }
    }

    /// <summary>
    /// Shared tail check after a complete value: only whitespace, then end of input or a semicolon,
    /// may follow. The semicolon is rewound for the caller. previous is used only to describe the
    /// last valid entity in the message.
    /// </summary>
    private static ClipPath2 CompleteClipPath(CssValueParser3 parser, ComponentValue2 previous, ClipPath2 clipPath, ErrorReporter3 errors)
    {
        // WHITESPACE*
        parser.CountWhitespace();

        if (parser.IsAtEnd())
        {
            return clipPath;
        }

        ComponentValue2 next = parser.Next();

        if (next.GetContentType() == ComponentValue2.ContentType2.Preserved)
        {
            if (next.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
            {
                parser.Rewind(1);
                return clipPath;
            }
        }

        // Any other trailing entity, including a second value after a complete one, fails the
        // whole declaration.
        string message = string.Format("After valid entity '{0}' with value '{1}' a Preserved Semicolon token or EOF is expecting, while actually is entity '{2}' with value '{3}'", previous.GetContentType(), previous.ToString(), next.GetContentType(), next.ToString());
        errors.ReportError(new ErrorDetails(next.Source(), message));

        return null;
    }

    /// <summary>
    /// Accepts an optional fill rule (nonzero or evenodd) with a mandatory comma after it, then one
    /// or more comma-separated x y pairs. Example: "evenodd, 0 0, 50% 10px" yields EvenOdd with the
    /// pairs (0, 0) and (50%, 10px).
    /// </summary>
    private static PolygonDataType ParsePolygon(List<ComponentValue2> values, ErrorReporter3 errors)
    {
        CssValueParser3 parser = new CssValueParser3(values);

        // WHITESPACE*
        parser.CountWhitespace();

        // Reached when the arguments contain only whitespace.
        if (parser.IsAtEnd())
        {
            string message = "Value of polygon() function is completely empty and contains only whitespace(s)";
            errors.ReportError(new ErrorDetails(parser.Source(), message));
            return null;
        }

        ComponentValue2 first = parser.Next();
        // The first entity must be a plain token, not a nested function or block.
        if (first.GetContentType() != ComponentValue2.ContentType2.Preserved)
        {
            string message = string.Format("1st entity in polygon() value should be a Preserved token, but actually is entity '{0}' with value '{1}'", first.GetContentType(), first.ToString());
            errors.ReportError(new ErrorDetails(first.Source(), message));
            return null;
        }

        // NonZero stays in effect when no fill rule is written.
        FillRule2 fillRule = FillRule2.NonZero;

        if (first.GetToken().ValueKind() == CssTokenKind.IdentToken)
        {
            string fillRuleName = ((IdentifierToken)first.GetToken()).GetLabel();

            if (string.Equals("nonzero", fillRuleName, StringComparison.OrdinalIgnoreCase))
            {
                fillRule = FillRule2.NonZero;
            }
            else if (string.Equals("evenodd", fillRuleName, StringComparison.OrdinalIgnoreCase))
            {
                fillRule = FillRule2.EvenOdd;
            }
            else
            {
                string message = string.Format("If 1st Preserved token in polygon() value is a Ident token, its value should be 'nonzero' or 'evenodd', but not '{0}'", fillRuleName);
                errors.ReportError(new ErrorDetails(first.GetToken().Source(), message));
                return null;
            }

            // WHITESPACE*
            parser.CountWhitespace();

            // A fill rule must be followed by a comma, so "nonzero" alone is truncated.
            if (parser.IsAtEnd())
            {
                string message = string.Format("Value of polygon() function contains valid fill rule '{0}', but then is unexpectedly truncated, while mandatory Comma token is expecting", fillRule);
                errors.ReportError(new ErrorDetails(parser.Source(), message));
                return null;
            }

            ComponentValue2 next = parser.Next();
            if (next.GetContentType() != ComponentValue2.ContentType2.Preserved || next.GetToken().ValueKind() != CssTokenKind.CommaToken)
            {
                string message = string.Format("There should be mandatory Comma token after valid fill rule '{0}', but actually is entity '{1}' with value '{2}'", fillRule, next.GetContentType(), next.ToString());
                errors.ReportError(new ErrorDetails(next.Source(), message));
                return null;
            }

            // WHITESPACE*
            parser.CountWhitespace();

            // At least one coordinate pair must follow the comma, so "evenodd," alone fails here.
            if (parser.IsAtEnd())
            {
                string message = string.Format("Valid fill rule '{0}' is followed by comma token and then is truncated, while X-component of coordinate is expecting", fillRule);
                errors.ReportError(new ErrorDetails(parser.Source(), message));
                return null;
            }
        }
        else if (first.GetToken().ValueKind() == CssTokenKind.NumberToken || first.GetToken().ValueKind() == CssTokenKind.PercentageToken || first.GetToken().ValueKind() == CssTokenKind.DimensionToken)
        {
            // If 1st Preserved token is not Ident, then it should be first numeric token, and we have to go back
            parser.Rewind(1);
        }
        else
        {
            string message = string.Format("1st Preserved token in polygon() value should be Ident (with filling rule) or one of numeric tokens (number, percentage, or dimension), but not a token of type '{0}' and value '{1}'", first.GetToken().ValueKind(), first.GetToken().ToString());
            errors.ReportError(new ErrorDetails(first.GetToken().Source(), message));
            return null;
        }

        // Pairs are collected first because the result's constructor takes the first point
        // separately.
        List<CssPosition3> coordsPairList = new List<CssPosition3>();

        // One-based pair number, used only in error messages.
        int coordsCounter = 1;
        // The loop is always entered, because both branches above guarantee input remains. Each
        // pass reads one x y pair, then either ends at end of input or consumes one comma. A
        // trailing comma is rejected, so the list is non-empty whenever the loop exits normally.
        while (!parser.IsAtEnd())
        {
            Length xToken;
            if (!TryParseCoordinate(parser, 'X', coordsCounter, out xToken, errors))
            {
                return null;
            }

            // WHITESPACE*
            parser.CountWhitespace();

            // An X value with nothing after it is incomplete, because every pair needs both
            // components.
            if (parser.IsAtEnd())
            {
                string message = string.Format("Valid X-component '{0}' of coordinate is present at iteration #{1}, but then is unexpectedly truncated, while mandatory Y-component is expected", xToken.SerializeDefault(), coordsCounter);
                errors.ReportError(new ErrorDetails(parser.Source(), message));
                return null;
            }

            Length yToken;
            if (!TryParseCoordinate(parser, 'Y', coordsCounter, out yToken, errors))
            {
                return null;
            }

            CssPosition3 coordsPair = CssPosition3.Create(xToken, yToken);
            coordsPairList.Add(coordsPair);

            // WHITESPACE*
            parser.CountWhitespace();

            if (parser.IsAtEnd())
            {
                break;
            }

            // Pairs must be separated by a comma token; "0 0 5px 5px" fails here at the third
            // value.
            ComponentValue2 next = parser.Next();
            if (next.GetContentType() != ComponentValue2.ContentType2.Preserved || next.GetToken().ValueKind() != CssTokenKind.CommaToken)
            {
                string message = string.Format("There are valid X-component '{0}' and Y-component '{1}' of coordinate at iteration #{2}, but then Comma token or EOF are expecting, while actually is entity '{3}' with value '{4}'", xToken.SerializeDefault(), yToken.SerializeDefault(), coordsCounter, next.GetContentType(), next.ToString());
                errors.ReportError(new ErrorDetails(next.Source(), message));
                return null;
            }

            // WHITESPACE*
            parser.CountWhitespace();

            if (parser.IsAtEnd())
            {
                string message = string.Format("Value of polygon() function is unexpectedly truncated after comma token at iteration #{0}", coordsCounter);
                errors.ReportError(new ErrorDetails(parser.Source(), message));
                return null;
            }

            coordsCounter++;
        }

        // The first pair goes to the constructor and the rest are appended in their written order.
        PolygonDataType result = new PolygonDataType(fillRule, coordsPairList[0]);

        for (int index = 1; index < coordsPairList.Count; index++)
        {
            result.GetPoints().Add(coordsPairList[index]);
        }

        return result;
    }

    /// <summary>
    /// Consumes exactly one entity and converts it to a Length: a dimension with a known unit, a
    /// percentage, or the number zero. On failure it reports the error and returns false, leaving
    /// length at UnitlessZero. Example: "10px" gives 10 in the px unit, "0" gives UnitlessZero, and
    /// "5" is rejected.
    /// </summary>
    private static bool TryParseCoordinate(CssValueParser3 parser, char axis, int iteration, out Length length, ErrorReporter3 errors)
    {
        NumericValue numericValue;

        length = Length.UnitlessZero;

        ComponentValue2 entity = parser.Next();
        if (entity.GetContentType() != ComponentValue2.ContentType2.Preserved)
        {
            string message = string.Format("{0}-component of coordinate at iteration #{1} should be a Preserved token, but not an entity '{2}' with value '{3}'", axis, iteration, entity.GetContentType(), entity.ToString());
            errors.ReportError(new ErrorDetails(entity.Source(), message));
            return false;
        }

        if (entity.GetToken().ValueKind() == CssTokenKind.DimensionToken)
        {
            LabeledNode dimension = (LabeledNode)entity.GetToken();

            // The unit is the dimension's label, for example "px" in 10px; Invalid means Length
            // does not recognize it.
            Length.Unit unit = Length.GetUnitFromName(dimension.GetLabel());
            if (unit == Length.Unit.Invalid)
            {
                numericValue = dimension.GetNumericValue();
                string message = string.Format("{0}-component of coordinate at iteration #{1} contains a Dimension token with numeric value '{2}', but its unit name '{3}' is invalid", axis, iteration, numericValue.ToString(), dimension.GetLabel());
                errors.ReportError(new ErrorDetails(dimension.Source(), message));
                return false;
            }

            length = Length.FromCssNumber(dimension.GetNumericValue(), unit);
        }
        else if (entity.GetToken().ValueKind() == CssTokenKind.PercentageToken)
        {
            PercentageValue percentage = (PercentageValue)entity.GetToken();

            length = Length.FromCssNumber(percentage.GetNumericValue(), Length.Unit.Percent);
        }
        else if (entity.GetToken().ValueKind() == CssTokenKind.NumberToken)
        {
            // Ok when 0
            NumberLiteral number = (NumberLiteral)entity.GetToken();

            numericValue = number.GetNumericValue();
            // Only zero may be written without a unit; any non-zero number such as 3 is rejected.
            if (!numericValue.IsZero())
            {
                string message = string.Format("{0}-component of coordinate at iteration #{1} contains a Number token with non-zero number '{2}', while only unitless zeroes are valid", axis, iteration, numericValue.ToString());
                errors.ReportError(new ErrorDetails(number.Source(), message));
                return false;
            }

            length = Length.UnitlessZero;
        }
        else
        {
            string message = string.Format("{0}-component of coordinate at iteration #{1} should be a Preserved token of Dimension, Percentage, or Number type, but actually is of type '{2}' with value '{3}'", axis, iteration, entity.GetToken().ValueKind(), entity.GetToken().ToString());
            errors.ReportError(new ErrorDetails(entity.GetToken().Source(), message));
            return false;
        }

        return true;
    }
}
