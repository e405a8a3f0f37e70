/*
 * Turns CSS gradient text into an ImageSource3, reporting each failure through the ErrorReporter3
 * and returning null. The string overload tokenizes the text and collects component values. The
 * list overload skips leading whitespace and demands a function block. The function overload
 * dispatches on the function name: the two linear names go to ParseLinear with a repeating flag,
 * and the two radial names go to RadialGradientParser. ParseLinear reads an optional direction
 * into a LinearGradientBuilder, then passes the same parser to ColorStopParser2 for the stops.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal static class GradientParser
{
    /// <summary>
    /// Truncated fills this in with the last entity read and its content type, for input that ends
    /// where more was required.
    /// </summary>
    private const string TruncatedMessage = "Body of linear gradient function is truncated after '{0}' entity of '{1}' type";

    internal static ImageSource3 Parse(string text, ErrorReporter3 errors)
    {
        // Null or blank text returns null without reporting an error, unlike the other overloads.
        if (TextDirectionAlt.IsNullOrBlank(text))
        {
            return null;
        }

        TokenCursor cursor = CssTokenizer.Tokenize(CharStream.FromString(text));
        List<ComponentValue2> values = new List<ComponentValue2>();
        // Component values that come back null are dropped, so the list holds only parsed values
        // in source order.
        while (!cursor.IsAtEnd())
        {
            ComponentValue2 value = CssComponentParser.ParseComponentValue(cursor);
            if (value != null)
            {
                values.Add(value);
            }
        }

        return Parse(values, errors);
    }

    internal static ImageSource3 Parse(List<ComponentValue2> prelude, ErrorReporter3 errors)
    {
        if (SequenceUtilities.IsNullOrEmpty<ComponentValue2>(prelude))
        {
            errors.Report(new ErrorDetails(null, "Prelude list, that should contain a gradient, is null or empty"));
            return null;
        }

        CssValueParser3 parser = new CssValueParser3(prelude);
        // Leading whitespace is consumed, and counted only so the error below can say how much
        // there was.
        byte whitespaceCount = parser.CountWhitespace();
        if (parser.IsAtEnd())
        {
            errors.Report(new ErrorDetails(null, string.Format("Simple block source, created from the prelude list, contains only {0} whitespace-tokens and nothing more", whitespaceCount)));
            return null;
        }

        // Only this first non-whitespace value is examined; any later values in the list are not
        // read here.
        ComponentValue2 first = parser.Next();
        if (first.GetContentType() != ComponentValue2.ContentType2.FunctionBlock)
        {
            errors.Report(new ErrorDetails(first.Source(), string.Format("All gradients are functions, and function block is expected here, but actually is '{0}'", first.GetContentType().ToString())));
            return null;
        }

        return Parse(first.GetFunction(), errors);
    }

    internal static ImageSource3 Parse(FunctionExpression function, ErrorReporter3 errors)
    {
        // The arguments are checked before the name, so an empty radial-gradient() also gets this
        // message.
        if (SequenceUtilities.IsNullOrEmpty<ComponentValue2>(function.GetArguments()))
        {
            errors.Report(new ErrorDetails(function.Source(), "Linear gradient function is empty"));
            return null;
        }

        string name = function.GetName().GetLabel();
        // Names are compared case-insensitively, so LINEAR-GRADIENT(...) is accepted like
        // linear-gradient(...).
        if (string.Equals(name, "linear-gradient", StringComparison.OrdinalIgnoreCase))
        {
            return ParseLinear(function.GetArguments(), false, errors);
        }

        if (string.Equals(name, "repeating-linear-gradient", StringComparison.OrdinalIgnoreCase))
        {
            return ParseLinear(function.GetArguments(), true, errors);
        }

        if (string.Equals(name, "radial-gradient", StringComparison.OrdinalIgnoreCase))
        {
            return RadialGradientParser.Parse(function.GetArguments(), false, errors);
        }

        if (string.Equals(name, "repeating-radial-gradient", StringComparison.OrdinalIgnoreCase))
        {
            return RadialGradientParser.Parse(function.GetArguments(), true, errors);
        }

        errors.Report(new ErrorDetails(function.Source(), string.Format("There are 4 permitted names of gradient functions, but actual is '{0}'", name)));
        return null;
    }

    /// <summary>
    /// The argument list must be non-empty, which Parse(FunctionExpression) checks first. Example
    /// 'to top left, red, blue': 'to', whitespace, 'top', whitespace and 'left' give
    /// Corner.TopLeft. The comma is then required, and the stops are read starting at 'red'.
    /// </summary>
    private static LinearGradient ParseLinear(List<ComponentValue2> arguments, bool repeating, ErrorReporter3 errors)
    {
        LinearGradientBuilder builder = new LinearGradientBuilder();
        builder.SetRepeating(repeating);
        CssValueParser3 parser = new CssValueParser3(arguments);
        int whitespaceCount = parser.CountWhitespace();
        ComponentValue2 first = parser.Next();
        if (first == null)
        {
            // The arguments are known to be non-empty here, so when everything was whitespace the
            // last argument supplies the error location.
            errors.Report(new ErrorDetails(arguments[arguments.Count - 1].Source(), string.Format("Linear gradient function contains only {0} whitespece(s)", whitespaceCount)));
            return null;
        }

        if (first.GetContentType() == ComponentValue2.ContentType2.PreservedToken)
        {
            // The 'to' keyword, in any letter case, starts a side-or-corner direction that must be
            // followed by whitespace and a side keyword.
            if (first.GetToken().ValueKind() == CssTokenKind.IdentToken && ((IdentifierToken)first.GetToken()).GetLabel().Equals("to", StringComparison.OrdinalIgnoreCase))
            {
                ComponentValue2 separator = parser.Next();
                if (separator == null)
                {
                    errors.Report(Truncated(first));
                    return null;
                }

                if (separator.GetContentType() != ComponentValue2.ContentType2.PreservedToken || separator.GetToken().ValueKind() != CssTokenKind.WhitespaceToken)
                {
                    errors.Report(new ErrorDetails(separator.Source(), string.Format("There should be mandatory whitespace char after 'to' keyword, when the gradient line's starting point is <side-or-corner>. Instead of whitespace there is '{0}'", separator.ToString())));
                    return null;
                }

                ComponentValue2 sideValue = parser.Next();
                if (sideValue == null)
                {
                    errors.Report(Truncated(separator));
                    return null;
                }

                if (sideValue.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
                {
                    errors.Report(new ErrorDetails(sideValue.Source(), string.Format("There should be mandatory keyword, stored as 'Preserved Ident token', after 'to' keyword, that is a part of <side-or-corner>. Instead there is '{0}'", sideValue.ToString())));
                    return null;
                }

                if (sideValue.GetToken().ValueKind() != CssTokenKind.IdentToken)
                {
                    errors.Report(new ErrorDetails(sideValue.Source(), string.Format("'Preserved token', that represents side or corner, should be of type 'Ident keyword', but actually is '{0}'", sideValue.GetToken().ValueKind().ToString())));
                    return null;
                }

                string firstKeyword = ((IdentifierToken)sideValue.GetToken()).GetLabel();
                Side firstSide;
                if (!TryParseSide(firstKeyword, out firstSide))
                {
                    errors.Report(new ErrorDetails(sideValue.Source(), string.Format("'Ident keyword', that represents one side or corner, should be one of four permitted keywords, but actually is '{0}'", firstKeyword)));
                    return null;
                }

                ComponentValue2 afterSide = parser.Next();
                if (afterSide == null)
                {
                    errors.Report(Truncated(sideValue));
                    return null;
                }

                // A comma right after the first keyword means a single side, as in 'to right, red,
                // blue'; whitespace after the comma is skipped before the stops.
                if (afterSide.GetContentType() == ComponentValue2.ContentType2.PreservedToken && afterSide.GetToken().ValueKind() == CssTokenKind.CommaToken)
                {
                    builder.AddSide(firstSide);
                    parser.CountWhitespace();
                    // ColorStopParser2 continues from the parser's current position and adds stops
                    // to the builder that already holds the direction.
                    ColorStopParser2.TryParseColorStop(parser, builder, errors);
                    return builder.CreateGradient();
                }

                // Whitespace here means a second keyword must follow; 'to top , red' fails below
                // because the comma is not an ident.
                if (afterSide.GetContentType() == ComponentValue2.ContentType2.PreservedToken && afterSide.GetToken().ValueKind() == CssTokenKind.WhitespaceToken)
                {
                    ComponentValue2 secondValue = parser.Next();
                    if (secondValue == null)
                    {
                        errors.Report(Truncated(afterSide));
                        return null;
                    }

                    if (secondValue.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
                    {
                        errors.Report(new ErrorDetails(secondValue.Source(), string.Format("There should be mandatory keyword, stored as 'Preserved Ident token', that is a second keyword in the corner definition. Instead there is '{0}'", secondValue.ToString())));
                        return null;
                    }

                    if (secondValue.GetToken().ValueKind() != CssTokenKind.IdentToken)
                    {
                        errors.Report(new ErrorDetails(secondValue.Source(), string.Format("'Preserved token', that represents second keyword of the corner, should be of type 'Ident keyword', but actually is '{0}'", secondValue.GetToken().ValueKind().ToString())));
                        return null;
                    }

                    string secondKeyword = ((IdentifierToken)secondValue.GetToken()).GetLabel();
                    Side secondSide;
                    if (!TryParseSide(secondKeyword, out secondSide))
                    {
                        errors.Report(new ErrorDetails(secondValue.Source(), string.Format("'Ident keyword', that represents second keyword of corner, should be one of four permitted keywords, but actually is '{0}'", secondKeyword)));
                        return null;
                    }

                    // Order does not matter ('left top' equals 'top left'), but two keywords on
                    // the same axis, such as 'top bottom', give null.
                    Corner? corner = ToCorner(firstSide, secondSide);
                    if (!corner.HasValue)
                    {
                        errors.Report(new ErrorDetails(secondValue.Source(), string.Format("Cannot create a corner, because there is an invalid combination of 1st keyword '{0}' and 2nd keyword '{1}'", firstSide, secondSide)));
                        return null;
                    }

                    builder.AddCorner(corner.Value);
                    // Whitespace between the second keyword and the comma is allowed.
                    parser.CountWhitespace();
                    ComponentValue2 comma = parser.Next();
                    if (comma == null)
                    {
                        errors.Report(Truncated(secondValue));
                        return null;
                    }

                    if (comma.GetContentType() != ComponentValue2.ContentType2.PreservedToken || comma.GetToken().ValueKind() != CssTokenKind.CommaToken)
                    {
                        errors.Report(new ErrorDetails(comma.Source(), string.Format("Only comma is allowed after 2nd keyword of corner, while actually is '{0}' entity of '{1}' type", comma.ToString(), comma.GetContentType())));
                        return null;
                    }

                    parser.CountWhitespace();
                    ColorStopParser2.TryParseColorStop(parser, builder, errors);
                    return builder.CreateGradient();
                }

                errors.Report(new ErrorDetails(afterSide.Source(), string.Format("Unexpected entity '{0}' of type '{1}' is present after 'side' keyword, while only comma or whitespace are expecting", afterSide.ToString(), afterSide.GetContentType())));
                return null;
            }

            // A dimension token such as '45deg' is read as an angle from its text. Any other
            // preserved token, such as the ident 'red', skips this branch and goes to the
            // color-stop path below.
            if (first.GetToken().ValueKind() == CssTokenKind.DimensionToken)
            {
                string angleText = ((LabeledNode)first.GetToken()).ToString();
                AngleValue angle;
                if (!AngleValue.TryParse(angleText, out angle))
                {
                    errors.Report(new ErrorDetails(first.GetToken().Source(), string.Format("Cannot parse '{0}' string as a valid angle", angleText)));
                    return null;
                }

                builder.AddAngle(angle);
                parser.CountWhitespace();
                ComponentValue2 comma = parser.Next();
                if (comma == null)
                {
                    errors.Report(Truncated(first));
                    return null;
                }

                if (comma.GetContentType() != ComponentValue2.ContentType2.PreservedToken || comma.GetToken().ValueKind() != CssTokenKind.CommaToken)
                {
                    errors.Report(new ErrorDetails(comma.Source(), string.Format("Only comma is allowed after angle, while actually is '{0}' entity of '{1}' type", comma.ToString(), comma.GetContentType())));
                    return null;
                }

                parser.CountWhitespace();
                ColorStopParser2.TryParseColorStop(parser, builder, errors);
                return builder.CreateGradient();
            }
        }

        // No direction was given, so Rewind(1) steps back over the first value and
        // ColorStopParser2 reads it as the first stop; for 'red, blue' the stops start at 'red'.
        // Whitespace consumed before it stays consumed.
        parser.Rewind(1);
        ColorStopParser2.TryParseColorStop(parser, builder, errors);
        return builder.CreateGradient();
    }

    /// <summary>
    /// Builds the error for input that ended right after the given entity, placing it at that
    /// entity's source.
    /// </summary>
    private static ErrorDetails Truncated(ComponentValue2 last)
    {
        return new ErrorDetails(last.Source(), string.Format(TruncatedMessage, last, last.GetContentType()));
    }

    /// <summary>
    /// Accepts the four side keywords in any letter case; anything else leaves side at its default
    /// and returns false, which callers turn into an error.
    /// </summary>
    private static bool TryParseSide(string keyword, out Side side)
    {
        if (string.Equals("top", keyword, StringComparison.OrdinalIgnoreCase))
        {
            side = Side.Top;
            return true;
        }

        if (string.Equals("right", keyword, StringComparison.OrdinalIgnoreCase))
        {
            side = Side.Right;
            return true;
        }

        if (string.Equals("bottom", keyword, StringComparison.OrdinalIgnoreCase))
        {
            side = Side.Bottom;
            return true;
        }

        if (string.Equals("left", keyword, StringComparison.OrdinalIgnoreCase))
        {
            side = Side.Left;
            return true;
        }

        side = default(Side);
        return false;
    }

    /// <summary>
    /// Maps two sides to a corner regardless of their order; pairs on the same axis, including a
    /// side given twice, return null.
    /// </summary>
    private static Corner? ToCorner(Side first, Side second)
    {
        if ((first == Side.Top && second == Side.Left) || (first == Side.Left && second == Side.Top))
        {
            return Corner.TopLeft;
        }

        if ((first == Side.Top && second == Side.Right) || (first == Side.Right && second == Side.Top))
        {
            return Corner.TopRight;
        }

        if ((first == Side.Bottom && second == Side.Left) || (first == Side.Left && second == Side.Bottom))
        {
            return Corner.BottomLeft;
        }

        if ((first == Side.Bottom && second == Side.Right) || (first == Side.Right && second == Side.Bottom))
        {
            return Corner.BottomRight;
        }

        return null;
    }
}
