/*
 * Parses a CSS clip-path value from a token reader into a ClipPath, adding ParseError entries to
 * the error collection and returning null when the value is rejected. The accepted forms are
 * url(), a keyword (none or a global value), a geometry box optionally followed by a shape
 * function, and a shape function optionally followed by a geometry box. Each accepted form must be
 * followed only by whitespace and then end of input or a semicolon. A semicolon is stepped back so
 * it stays unread in the reader. Polygon parsing reads an optional fill rule and then
 * comma-separated coordinate pairs.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal static class ClipPathParser
{
    /// <summary>
    /// Skips whitespace, reads the first entity and branches on its kind: a preserved token
    /// (semicolon, url or ident) or a function block. Anything else is an error. A rejected value
    /// returns null, usually after adding a ParseError with the offending range, so callers check
    /// for null rather than catch exceptions.
    /// </summary>
    internal static ClipPath ParseClipPath(CssTokenReader parser, ItemCollection3 errors)
    {
        // The value ConsumeWhitespace returns is only quoted in the semicolon error message below,
        // as the number of skipped whitespace tokens.
        var truncatedCount = parser.ConsumeWhitespace(); ComponentValue token;

        // An input holding only whitespace, or nothing, means the declaration has no value.
        if (parser.IsAtEnd())
        {
            errors.Add(new ParseError(parser.Range, "Value of 'clip-path' CSS declaration is truncated and completely empty"));
            return null;
        }

        token = parser.ReadNext();

        if (token.ReadContentType() == ComponentValueType.PreservedToken)
        {
            // A semicolon as the first entity means the value is empty. Stepping back one token
            // leaves the semicolon unread in the reader.
            if (token.GetPreservedToken().Shape == CssTokenType.SemicolonToken)
            {
                parser.StepBack(1);
                errors.Add(new ParseError(token.Range, $"Value of 'clip-path' declaration is completely empty and contains '{truncatedCount}' whitespace(s) before trailing semicolon"));
                return null;
            }
            else if (token.GetPreservedToken().Shape == CssTokenType.UrlToken)
            {
                var url = (UrlTokenFunction)token.GetPreservedToken();

                // Blank url() text is rejected before any URI parsing is tried.
                if (TextDirectionHelper.IsWhiteSpaceOnly(url.GetName()))
                {
                    errors.Add(new ParseError(url.Range, "First token is an url() function, but its value is empty"));
                    return null;
                }
                else
                {
                    Uri uri;

                    // RelativeOrAbsolute accepts both forms, so a fragment reference such as
                    // "#clip" parses as a relative URI and is kept.
                    if (!Uri.TryCreate(url.GetName(), UriKind.RelativeOrAbsolute, out uri))
                    {
                        errors.Add(new ParseError(url.Range, $"First token is an url() function, but its value '{url.GetName()}' cannot be parsed as valid URI"));
                        return null;
                    }
                    else
                    {
                        var reference = ClipPath.Create(uri);
                        // Even a valid url() is rejected if another entity follows it, other than
                        // a semicolon.
                        return ExpectEnd(parser, token, reference, errors);
                    }
                }
            }
            else if (token.GetPreservedToken().Shape == CssTokenType.IdentToken)
            {
                // Keyword matching ignores case, so "NONE" and "Inherit" are accepted.
                var comparisonType = StringComparison.OrdinalIgnoreCase;
                var ident = (IdentifierToken2)token.GetPreservedToken();
                var value = ident.GetName();
                ClipPath clipPathValue = null;

                // none and the three global keywords are checked first. Any other identifier falls
                // through to geometry-box parsing.
                if (string.Equals("none", value, comparisonType))
                {
                    clipPathValue = ClipPath.None;
                }
                else if (string.Equals("inherit", value, comparisonType))
                {
                    clipPathValue = ClipPath.Inherit;
                }
                else if (string.Equals("initial", value, comparisonType))
                {
                    clipPathValue = ClipPath.Initial;
                }
                else if (string.Equals("unset", value, comparisonType))
                {
                    clipPathValue = ClipPath.Unset;
                }

                // A matched keyword must stand alone, and ExpectEnd verifies this.
                if (clipPathValue != null)
                {
                    return ExpectEnd(parser, token, clipPathValue, errors);
                }

                // ParseGeometryBox returns null without adding an error, so the message for an
                // unknown identifier is added here.
                var box = ParseGeometryBox(ident);

                if (box == null)
                {
                    errors.Add(new ParseError(ident.Range, $"1st Ident token should contain one of 'none', global values, or geometry-box value, but contains invalid value '{value}'"));
                    return null;
                }

                // A geometry box may stand alone or be followed by one shape function, e.g.
                // "border-box polygon(0 0, 10px 0, 10px 10px)".
                parser.ConsumeWhitespace();

                if (parser.IsAtEnd())
                {
                    return ClipPath.FromGeometryBox(box.Value);
                }

                var second = parser.ReadNext();

                if (second.ReadContentType() == ComponentValueType.PreservedToken && second.GetPreservedToken().Shape == CssTokenType.SemicolonToken)
                {
                    parser.StepBack(1);
                    return ClipPath.FromGeometryBox(box.Value);
                }

                if (second.ReadContentType() == ComponentValueType.FunctionBlock)
                {
                    // A null shape ends parsing here. ParseShape has already added its own error
                    // when it has one.
                    var shape = ParseShape(second.GetFunctionBlock(), errors);

                    if (shape == null)
                    {
                        return null;
                    }

                    clipPathValue = ClipPath.FromGeometryBoxAndShape(box.Value, shape);
                    // After box and shape, ExpectEnd rejects any third entity, e.g. the trailing
                    // "content-box" in "border-box polygon(...) content-box".
                    return ExpectEnd(parser, second, clipPathValue, errors);
                }

                errors.Add(new ParseError(second.Range, $"1st parameter is valid geometry-box value '{box.Value}', and 2nd should be a function block or semicolon, but actually is entity '{second.ReadContentType()}' with value '{second.ToString()}'"));
                return null;
            }
            else
            {
                errors.Add(new ParseError(token.Range, $"1st Preserved token should be Ident token or Url token, but not a '{token.GetPreservedToken().Shape}' token with '{token.GetPreservedToken().ToString()}' value"));
                return null;
            }
        }
        else if (token.ReadContentType() == ComponentValueType.FunctionBlock)
        {
            // A leading shape may be followed by an optional geometry box, the reverse of the
            // ident branch. Both orders build the same FromGeometryBoxAndShape value.
            var shape = ParseShape(token.GetFunctionBlock(), errors);

            if (shape == null)
            {
                return null;
            }

            parser.ConsumeWhitespace();

            if (parser.IsAtEnd())
            {
                return ClipPath.Create(shape);
            }

            var second = parser.ReadNext();

            if (second.ReadContentType() == ComponentValueType.PreservedToken && second.GetPreservedToken().Shape == CssTokenType.SemicolonToken)
            {
                parser.StepBack(1);
                return ClipPath.Create(shape);
            }

            // The second entity must be an Ident preserved token. Non-preserved entities and other
            // token types get separate messages so the error names what was actually found.
            if (second.ReadContentType() != ComponentValueType.PreservedToken)
            {
                errors.Add(new ParseError(second.Range, $"1st parameter is valid basic shape '{shape.ToString()}', and 2nd should be a Preserved token with geometetry-box value or semicolon, but actually is entity '{second.ReadContentType()}' with value '{second.ToString()}'"));
                return null;
            }

            if (second.GetPreservedToken().Shape != CssTokenType.IdentToken)
            {
                errors.Add(new ParseError(second.GetPreservedToken().Range, $"1st parameter is valid basic shape '{shape.ToString()}', and 2nd should be an Ident token with geometry-box value or Semicolon token, but actually is token of type '{second.GetPreservedToken().Shape}' and value '{second.GetPreservedToken().ToString()}'"));
                return null;
            }

            var ident = (IdentifierToken2)second.GetPreservedToken();
            var box = ParseGeometryBox(ident);

            if (box == null)
            {
                errors.Add(new ParseError(ident.Range, $"1st parameter is valid basic shape '{shape.ToString()}', and 2nd Ident token should contain valid geometry-box value, but actually contains invalid value '{ident.GetName()}'"));
                return null;
            }

            var clipPathValue = ClipPath.FromGeometryBoxAndShape(box.Value, shape);
            return ExpectEnd(parser, second, clipPathValue, errors);
        }
        else
        {
            errors.Add(new ParseError(token.Range, $"1st entity should be Preserved token or Function block, but not '{token.ReadContentType()}' with value '{token.ToString()}'"));
            return null;
        }
    }

    /// <summary>
    /// Maps the seven geometry-box keywords, ignoring case, to their enum values. Any other name
    /// gives null and adds no error, so reporting is left to the caller. A null token throws
    /// ArgumentNullException.
    /// </summary>
    private static ClipPath.GeometryBox? ParseGeometryBox(IdentifierToken2 input)
    {
        if (input == null) { throw new ArgumentNullException(nameof(input)); }

        var comparisonType = System.StringComparison.OrdinalIgnoreCase;
        var value = input.GetName();

        if (string.Equals("margin-box", value, comparisonType)) { return ClipPath.GeometryBox.MarginBox; }
        if (string.Equals("border-box", value, comparisonType)) { return ClipPath.GeometryBox.BorderBox; }
        if (string.Equals("padding-box", value, comparisonType)) { return ClipPath.GeometryBox.PaddingBox; }
        if (string.Equals("content-box", value, comparisonType)) { return ClipPath.GeometryBox.ContentBox; }
        if (string.Equals("fill-box", value, comparisonType)) { return ClipPath.GeometryBox.FillBox; }
        if (string.Equals("stroke-box", value, comparisonType)) { return ClipPath.GeometryBox.StrokeBox; }
        if (string.Equals("view-box", value, comparisonType)) { return ClipPath.GeometryBox.ViewBox; }

        return null;
    }

    /// <summary>
    /// Branches on the function name, which is matched ignoring case. An empty argument list is
    /// reported before the name is checked. polygon() is handed to ParsePolygon with the raw
    /// argument list, and an unrecognized name adds an error listing the accepted shape functions.
    /// </summary>
    private static IEquatableKey ParseShape(CallExpression f, ItemCollection3 errors)
    {
        var comparisonType = StringComparison.OrdinalIgnoreCase;
        var functionName = f.GetRoot().GetName();

        // Arguments such as those of "polygon()" are reported here, so no shape parser receives an
        // empty list.
        if (CollectionExtensions.IsNullOrEmpty<ComponentValue>(f.GetItems()))
        {
            errors.Add(new ParseError(f.Range, $"Value of '{functionName}' function is completely empty"));
            return null;
        }

        if (string.Equals("inset", functionName, comparisonType))
        {
            return null;
        }

        if (string.Equals("circle", functionName, comparisonType))
        {
            return null;
        }

        if (string.Equals("ellipse", functionName, comparisonType))
        {
            return null;
        }

        if (string.Equals("polygon", functionName, comparisonType))
        {
            return ParsePolygon(f.GetItems(), errors);
        }

        if (string.Equals("path", functionName, comparisonType))
        {
            return null;
        }

        errors.Add(new ParseError(f.Range, $"Only inset(), circle(), ellipse, polygon(), and path() function names are allowed, but not '{functionName}'"));
        return null;
    }

    /// <summary>
    /// Returns result when only whitespace and then end of input or a semicolon follow. A semicolon
    /// is stepped back so it stays unread. Anything else adds an error naming both the entity just
    /// parsed (first) and the unexpected one, and returns null.
    /// </summary>
    private static ClipPath ExpectEnd(CssTokenReader parser, ComponentValue first, ClipPath result, ItemCollection3 errors)
    {
        parser.ConsumeWhitespace();

        if (parser.IsAtEnd())
        {
            return result;
        }

        var second = parser.ReadNext();

        if (second.ReadContentType() == ComponentValueType.PreservedToken)
        {
            if (second.GetPreservedToken().Shape == CssTokenType.SemicolonToken)
            {
                parser.StepBack(1);
                return result;
            }
        }

        errors.Add(new ParseError(second.Range, $"After valid entity '{first.ReadContentType()}' with value '{first.ToString()}' a Preserved Semicolon token or EOF is expecting, while actually is entity '{second.ReadContentType()}' with value '{second.ToString()}'"));
        return null;
    }

    /// <summary>
    /// Parses "[fill-rule ,] x y , x y , ..." with a new reader over the function's arguments, and
    /// the fill rule defaults to NonZero. For example, "evenodd, 0 0, 10px 0, 10px 10px" yields an
    /// EvenOdd polygon with three points, and "0 0, 50% 100%" yields a NonZero polygon with two.
    /// </summary>
    private static Polygon ParsePolygon(List<ComponentValue> arguments, ItemCollection3 errors)
    {
        var parser = new CssTokenReader(arguments);
        FillRule fillRule = FillRule.NonZero;

        parser.ConsumeWhitespace();

        if (parser.IsAtEnd())
        {
            errors.Add(new ParseError(parser.Range, $"Value of polygon() function is completely empty and contains only whitespace(s)"));
            return null;
        }

        // The first entity decides the form. An Ident is a fill rule, a number, percentage or
        // dimension starts the coordinates, and anything else is an error.
        var _1st = parser.ReadNext();

        if (_1st.ReadContentType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new ParseError(_1st.Range, $"1st entity in polygon() value should be a Preserved token, but actually is entity '{_1st.ReadContentType()}' with value '{_1st.ToString()}'"));
            return null;
        }

        if (_1st.GetPreservedToken().Shape == CssTokenType.IdentToken)
        {
            var fillRuleName = ((IdentifierToken2)_1st.GetPreservedToken()).GetName();

            if (string.Equals("nonzero", fillRuleName, StringComparison.OrdinalIgnoreCase))
            {
                fillRule = FillRule.NonZero;
            }
            else if (string.Equals("evenodd", fillRuleName, StringComparison.OrdinalIgnoreCase))
            {
                fillRule = FillRule.EvenOdd;
            }
            else
            {
                errors.Add(new ParseError(_1st.GetPreservedToken().Range, $"If 1st Preserved token in polygon() value is a Ident token, its value should be 'nonzero' or 'evenodd', but not '{fillRuleName}'"));
                return null;
            }

            parser.ConsumeWhitespace();

            if (parser.IsAtEnd())
            {
                errors.Add(new ParseError(parser.Range, $"Value of polygon() function contains valid fill rule '{fillRule}', but then is unexpectedly truncated, while mandatory Comma token is expecting"));
                return null;
            }

            var _2nd = parser.ReadNext();

            if (_2nd.ReadContentType() != ComponentValueType.PreservedToken || _2nd.GetPreservedToken().Shape != CssTokenType.CommaToken)
            {
                errors.Add(new ParseError(_2nd.Range, $"There should be mandatory Comma token after valid fill rule '{fillRule}', but actually is entity '{_2nd.ReadContentType()}' with value '{_2nd.ToString()}'"));
                return null;
            }

            parser.ConsumeWhitespace();

            // After the fill-rule comma at least one coordinate must follow. This check means the
            // loop below is entered with input left.
            if (parser.IsAtEnd())
            {
                errors.Add(new ParseError(parser.Range, $"Valid fill rule '{fillRule}' is followed by comma token and then is truncated, while X-component of coordinate is expecting"));
                return null;
            }
        }
        else if (_1st.GetPreservedToken().Shape == CssTokenType.NumberToken || _1st.GetPreservedToken().Shape == CssTokenType.PercentageToken || _1st.GetPreservedToken().Shape == CssTokenType.DimensionToken)
        {
            parser.StepBack(1); // Repeating '1st' number-based token token
        }
        else
        {
            errors.Add(new ParseError(_1st.GetPreservedToken().Range, $"1st Preserved token in polygon() value should be Ident (with filling rule) or one of numeric tokens (number, percentage, or dimension), but not a token of type '{_1st.GetPreservedToken().Shape}' and value '{_1st.GetPreservedToken().ToString()}'"));
            return null;
        }

        var _coord_list = new List<CoordinatePoint>();
        var i = 1; // Count is 1-based

        // Each pass reads one X and Y pair. A comma must follow each pair unless the input ends
        // there.
        while (!parser.IsAtEnd())
        {
            CssLength2 x, y;

            // TryParseCoordinate reads the next entity without skipping whitespace, so whitespace
            // is consumed before each call.
            if (!TryParseCoordinate(parser, 'X', i, out x, errors))
            {
                return null;
            }

            parser.ConsumeWhitespace();

            if (parser.IsAtEnd())
            {
                errors.Add(new ParseError(parser.Range, $"Valid X-component '{x.ToString()}' of coordinate is present at iteration #{i}, but then is unexpectedly truncated, while mandatory Y-component is expected"));
                return null;
            }

            if (!TryParseCoordinate(parser, 'Y', i, out y, errors))
            {
                return null;
            }

            var coordinate = CoordinatePoint.Create(x, y);
            _coord_list.Add(coordinate);

            parser.ConsumeWhitespace();

            if (parser.IsAtEnd())
            {
                break;
            }

            var _comma = parser.ReadNext();

            if (_comma.ReadContentType() != ComponentValueType.PreservedToken || _comma.GetPreservedToken().Shape != CssTokenType.CommaToken)
            {
                errors.Add(new ParseError(_comma.Range, $"There are valid X-component '{x.ToString()}' and Y-component '{y.ToString()}' of coordinate at iteration #{i}, but then Comma token or EOF are expecting, while actually is entity '{_comma.ReadContentType()}' with value '{_comma.ToString()}'"));
                return null;
            }

            parser.ConsumeWhitespace();

            // A trailing comma, e.g. in "0 0,", is rejected, so each comma is followed by another
            // pair.
            if (parser.IsAtEnd())
            {
                errors.Add(new ParseError(parser.Range, $"Value of polygon() function is unexpectedly truncated after comma token at iteration #{i}"));
                return null;
            }

            // i numbers the pairs for error messages only.
            i++;
        }

        // _coord_list holds at least one point here, because the loop is entered with input left
        // and each pass either adds a pair or returns null. The first point goes to the
        // constructor, and the rest are appended through GetPoints in order.
        var result = new Polygon(fillRule, _coord_list[0]);

        for (var j = 1; j < _coord_list.Count; j++)
        {
            result.GetPoints().Add(_coord_list[j]);
        }

        return result;
    }

    /// <summary>
    /// Reads one entity and converts it to a length. It accepts a Dimension token with a known
    /// unit, a Percentage token as a percent length, or a Number token that must be zero. On
    /// failure it adds an error naming the axis and pair number, returns false and leaves measure
    /// as CssLength2.Zero.
    /// </summary>
    private static bool TryParseCoordinate(CssTokenReader parser, char axis, int ordinal, out CssLength2 measure, ItemCollection3 errors)
    {
        measure = CssLength2.Zero;

        var _coord = parser.ReadNext();

        if (_coord.ReadContentType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new ParseError(_coord.Range, $"{axis}-component of coordinate at iteration #{ordinal} should be a Preserved token, but not an entity '{_coord.ReadContentType()}' with value '{_coord.ToString()}'"));
            return false;
        }

        if (_coord.GetPreservedToken().Shape == CssTokenType.DimensionToken)
        {
            var dimension = (NamedToken)_coord.GetPreservedToken();
            // A dimension whose label From maps to Unit.Unknown is reported here rather than
            // converted.
            var unit = CssLength2.From(dimension.GetLabel());

            if (unit == CssLength2.Unit.Unknown)
            {
                errors.Add(new ParseError(dimension.Range, $"{axis}-component of coordinate at iteration #{ordinal} contains a Dimension token with numeric value '{dimension.Value().ToString()}', but its unit name '{dimension.GetLabel()}' is invalid"));
                return false;
            }

            measure = CssLength2.From(dimension.Value(), unit);
        }
        else if (_coord.GetPreservedToken().Shape == CssTokenType.PercentageToken)
        {
            var percentage = (PercentageTokenKind)_coord.GetPreservedToken();
            measure = CssLength2.From(percentage.Value(), CssLength2.Unit.Percent);
        }
        else if (_coord.GetPreservedToken().Shape == CssTokenType.NumberToken)
        {
            var number = (NumericTokenNode)_coord.GetPreservedToken();

            // Unitless numbers are accepted only when zero, so "0" is valid and "5" is an error.
            if (!number.Value().IsZero())
            {
                errors.Add(new ParseError(number.Range, $"{axis}-component of coordinate at iteration #{ordinal} contains a Number token with non-zero number '{number.Value().ToString()}', while only unitless zeroes are valid"));
                return false;
            }

            measure = CssLength2.Zero;
        }
        else
        {
            errors.Add(new ParseError(_coord.GetPreservedToken().Range, $"{axis}-component of coordinate at iteration #{ordinal} should be a Preserved token of Dimension, Percentage, or Number type, but actually is of type '{_coord.GetPreservedToken().Shape}' with value '{_coord.GetPreservedToken().ToString()}'"));
            return false;
        }

        return true;
    }
}
