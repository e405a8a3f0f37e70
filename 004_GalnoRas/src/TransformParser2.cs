/*
 * Turns the component values of a 'transform' declaration into a TransformValue, or returns null
 * after adding errors to the ErrorReporter3. ParseTransform reads the first entity. A keyword
 * token is checked and returned directly, and a function block hands control to ParseFunctionList.
 * That method walks whitespace-separated function blocks and gives each to ParseFunction.
 * ParseFunction handles rotate() and scale() by building a fresh CssValueParser3 over the
 * function's own arguments, so inner parsing never moves the outer parser. On both success paths,
 * a terminating semicolon is left unconsumed for the caller.
 */
using System;
using System.Collections.Generic;

internal static class TransformParser2
{
    internal static TransformValue ParseTransform(CssValueParser3 parser, ErrorReporter3 errors)
    {
        parser.CountWhitespace();
        if (parser.IsAtEnd())
        {
            // The emptiness check comes after CountWhitespace. An input with no entities left at
            // this point is reported against the parser's source.
            errors.AddError(new ErrorDetails(parser.Source(), "Value of 'transform' CSS declaration is completely empty"));
            return null;
        }
        // The kind of the first entity picks the path: a preserved token means a keyword, a simple
        // block is an error, and a function block means a function list.
        ComponentValue2 first = parser.Next();
        if (first.GetContentType() == ComponentValue2.ContentType2.PreservedToken)
        {
            ITokenProvider token = first.GetToken();
            // A non-identifier token is rejected here, for example a number or a lone semicolon.
            if (token.ValueKind() != CssTokenKind.IdentToken)
            {
                errors.AddError(new ErrorDetails(token.Source(), string.Format("Value of 'transform' declaration starts with preserved token, which should be of IdentToken type, but actually is '{0}' with value '{1}'", token.ValueKind(), token.ToString())));
                return null;
            }
            string keyword = ((IdentifierToken)token).GetLabel();
            TransformValue result;
            // Comparison ignores case, so "NONE" gives TransformValue.None. Any other identifier,
            // such as a bare "scale", is reported and yields null.
            if (string.Equals("none", keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = TransformValue.None;
            }
            else if (string.Equals("inherit", keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = TransformValue.Inherit;
            }
            else if (string.Equals("initial", keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = TransformValue.Initial;
            }
            else if (string.Equals("unset", keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = TransformValue.Unset;
            }
            else
            {
                errors.AddError(new ErrorDetails(token.Source(), string.Format("Value of Ident token should be one of 'none', 'inherit', 'initial', 'unset', but actually is '{0}'", keyword)));
                return null;
            }
            parser.CountWhitespace();
            // A keyword with nothing after it is a complete value.
            if (parser.IsAtEnd())
            {
                return result;
            }
            // A semicolon may follow the keyword. Next followed by Rewind(1) leaves the parser
            // positioned at the semicolon, so the caller still sees it.
            if (parser.PeekToken().GetContentType() == ComponentValue2.ContentType2.PreservedToken && parser.PeekToken().GetToken().ValueKind() == CssTokenKind.SemicolonToken)
            {
                parser.Next();
                parser.Rewind(1);
                return result;
            }
            // Anything else after the keyword fails the whole value. For example, "none scale(2)"
            // gives null.
            errors.AddError(new ErrorDetails(parser.PeekToken().Source(), string.Format("Value of 'transform' declaration starts from preserved token with valid keyword '{0}', but after it there is unexpected entity '{1}' with value '{2}', while it should be ended with semicolon of EOF", keyword, parser.PeekToken().GetContentType(), parser.PeekToken().ToString())));
            return null;
        }
        if (first.GetContentType() == ComponentValue2.ContentType2.SimpleBlock)
        {
            errors.AddError(new ErrorDetails(first.Source(), string.Format("Value of 'transform' CSS declaration should start from function block or preserved token, while actually it starts from simple block with value '{0}'", first.ToString())));
            return null;
        }
        if (first.GetContentType() == ComponentValue2.ContentType2.FunctionBlock)
        {
            // Steps back so ParseFunctionList reads this function block as its first entity.
            parser.Rewind(1);
            return ParseFunctionList(parser, errors);
        }
        // A content type other than the three handled above is treated as an internal error and
        // thrown, not reported.
        throw new InvalidOperationException("Internal error - Unexpected value of ComponentValue.ContentType enum");
    }

    private static TransformValue ParseFunctionList(CssValueParser3 parser, ErrorReporter3 errors)
    {
        // functions collects successfully parsed transforms. iteration counts loop passes and
        // appears only in error messages.
        List<ICssValue3> functions = new List<ICssValue3>();
        int iteration = 1;
        while (!parser.IsAtEnd())
        {
            ComponentValue2 current = parser.Next();
            // A semicolon in function position ends the list, for example the one left after
            // trailing whitespace.
            if (current.GetContentType() == ComponentValue2.ContentType2.PreservedToken && current.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
            {
                break;
            }
            if (current.GetContentType() != ComponentValue2.ContentType2.FunctionBlock)
            {
                errors.AddError(new ErrorDetails(current.Source(), string.Format("Value of 'transform' CSS declaration should contain only Function blocks, but entity '{0}' with value '{1}' has occured on iteration #{2}", current.GetContentType(), current.ToString(), iteration)));
                return null;
            }
            // The boolean result is ignored. A function that fails, such as an unsupported skew(),
            // adds its error but does not stop the loop. So "rotate(0) skew(1deg)" still returns a
            // TransformValue holding only the rotation, with skew's error recorded.
            ParseFunction(current.GetFunction(), functions, errors);
            if (parser.IsAtEnd())
            {
                break;
            }
            // Between functions, only one whitespace token (continue) or a semicolon (stop) is
            // accepted. Two adjacent function blocks with nothing between them fail here.
            ComponentValue2 separator = parser.Next();
            if (separator.GetContentType() == ComponentValue2.ContentType2.PreservedToken)
            {
                if (separator.GetToken().ValueKind() != CssTokenKind.WhitespaceToken)
                {
                    if (separator.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
                    {
                        break;
                    }
                    // Any other preserved token between functions, such as a comma, fails the
                    // whole value.
                    errors.AddError(new ErrorDetails(separator.Source(), string.Format("Whitespace or semicolon token is expected after processing {0} function(s), while actually it is {1} token with value '{2}'", iteration, separator.GetToken().ValueKind(), separator.GetToken().ToString())));
                    return null;
                }
            }
            else
            {
                errors.AddError(new ErrorDetails(separator.Source(), string.Format("Whitespace or semicolon Preserved token is expected after processing {0} function(s), while actually is entity '{1}' with value '{2}'", iteration, separator.GetContentType(), separator.ToString())));
                return null;
            }
            iteration++;
        }
        // If the loop stopped on a semicolon, the parser steps back one so the semicolon stays
        // unconsumed, the same as on the keyword path.
        if (parser.Previous().GetContentType() == ComponentValue2.ContentType2.PreservedToken && parser.Previous().GetToken().ValueKind() == CssTokenKind.SemicolonToken)
        {
            parser.Rewind(1);
        }
        // The value succeeds only if at least one function parsed. A lone "skew(1deg)" ends here
        // with an empty list and gets this error on top of skew's own.
        if (functions.Count > 0)
        {
            return new TransformValue((IList<ICssValue3>)functions);
        }
        // With one failed function and then the end of input, iteration is still 1 in this
        // message.
        errors.AddError(new ErrorDetails(parser.Previous().Source(), string.Format("Value of 'transform' CSS declaration is processed, and there was no valid functions in the value of 'transform' declaration after processing the {0} entities", iteration)));
        return null;
    }

    private static bool ParseFunction(FunctionExpression function, List<ICssValue3> output, ErrorReporter3 errors)
    {
        // Null arguments throw rather than being reported, unlike malformed CSS, which goes to
        // errors.
        if (function == null)
        {
            throw new ArgumentNullException("function");
        }
        if (output == null)
        {
            throw new ArgumentNullException("output");
        }
        string name = function.GetName().GetLabel();
        if (string.Equals("rotate", name, StringComparison.OrdinalIgnoreCase))
        {
            RotateDataType rotate;
            // An empty or null argument list returns false without adding an error, so "rotate()"
            // is only reported if no other function succeeds.
            if (!SequenceUtilities.IsNullOrEmpty<ComponentValue2>(function.GetArguments()) && ParseRotate(new CssValueParser3(function.GetArguments()), out rotate, errors))
            {
                output.Add(rotate);
                return true;
            }
            return false;
        }
        if (string.Equals("scale", name, StringComparison.OrdinalIgnoreCase))
        {
            ScaleValue2 scale;
            if (!SequenceUtilities.IsNullOrEmpty<ComponentValue2>(function.GetArguments()) && ParseScale(new CssValueParser3(function.GetArguments()), out scale, errors))
            {
                output.Add(scale);
                return true;
            }
            return false;
        }
        // Any name other than rotate or scale, in any case, is reported as unsupported and adds
        // nothing to output.
        errors.AddError(new ErrorDetails(function.Source(), string.Format("Function '{0}' is not supported yet", name)));
        return false;
    }

    private static bool ParseRotate(CssValueParser3 parser, out RotateDataType result, ErrorReporter3 errors)
    {
        // Presetting result assigns the out parameter on every failure path. ParseFunction reads
        // it only when true is returned.
        result = new RotateDataType(AngleValue.Zero);
        parser.CountWhitespace();
        if (parser.IsAtEnd())
        {
            errors.AddError(new ErrorDetails(parser.Source(), "Value of rotate() function is completely empty"));
            return false;
        }
        ComponentValue2 value = parser.Next();
        if (value.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
        {
            errors.AddError(new ErrorDetails(value.Source(), string.Format("Value of rotate() function should be a Preserved token, but actually is '{0}' with value '{1}'", value.GetContentType(), value.ToString())));
            return false;
        }
        // A unitless number is accepted only when it is zero. "rotate(0)" gives a zero angle,
        // while "rotate(5)" is reported.
        if (value.GetToken().ValueKind() == CssTokenKind.NumberToken)
        {
            NumberLiteral number = (NumberLiteral)value.GetToken();
            if (number.GetNumericValue().IsZero())
            {
                result = new RotateDataType(AngleValue.Zero);
            }
            else
            {
                errors.AddError(new ErrorDetails(number.Source(), string.Format("When angle value is unitless, it should be zero, but not '{0}'", number.ToString())));
                return false;
            }
        }
        else if (value.GetToken().ValueKind() == CssTokenKind.DimensionToken)
        {
            LabeledNode dimension = (LabeledNode)value.GetToken();
            AngleValue.Unit unit = AngleValue.ParseUnit(dimension.GetLabel());
            // A unit that AngleValue.ParseUnit maps to Unknown is rejected, and the numeric part
            // is then ignored.
            if (unit == AngleValue.Unit.Unknown)
            {
                errors.AddError(new ErrorDetails(dimension.Source(), string.Format("Cannot recognize unit name '{0}' from Dimension token '{1}'", dimension.GetLabel(), dimension.ToString())));
                return false;
            }
            AngleValue angle = AngleValue.Create(dimension.GetNumericValue(), unit);
            result = new RotateDataType(angle);
        }
        else
        {
            // Any other token kind, such as a percentage or a string, is rejected.
            errors.AddError(new ErrorDetails(value.GetToken().Source(), string.Format("Preserved token, that represents a value of rotate() function, should be Number token or Dimension token, but actually is '{0} with value '{1}''", value.GetToken().ValueKind(), value.GetToken().ToString())));
            return false;
        }
        // Exactly one angle is allowed. "rotate(10deg, 5deg)" fails here because the comma
        // remains.
        parser.CountWhitespace();
        if (!parser.IsAtEnd())
        {
            errors.AddError(new ErrorDetails(parser.Source(), string.Format("Value of rotate() function contains a valid angle '{0}' and there should be nothing more, but actually is '{1}'", result.GetAngle().SerializeDefault(), parser.PeekToken().ToString())));
            return false;
        }
        return true;
    }

    private static bool ParseScale(CssValueParser3 parser, out ScaleValue2 result, ErrorReporter3 errors)
    {
        // Presetting result assigns the out parameter even on the failure paths.
        result = ScaleValue2.Default;
        parser.CountWhitespace();
        if (parser.IsAtEnd())
        {
            errors.AddError(new ErrorDetails(parser.Source(), "Value of scale() function is completely empty"));
            return false;
        }
        ComponentValue2 value = parser.Next();
        if (value.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
        {
            errors.AddError(new ErrorDetails(value.Source(), string.Format("Value of scale() function should be a Preserved token, but actually is '{0}' with value '{1}'", value.GetContentType(), value.ToString())));
            return false;
        }
        NumericValue abscissa;
        // Only plain numbers are accepted. A dimension such as "2px" is reported below.
        if (value.GetToken().ValueKind() == CssTokenKind.NumberToken)
        {
            abscissa = ((NumberLiteral)value.GetToken()).GetNumericValue();
        }
        else
        {
            errors.AddError(new ErrorDetails(value.GetToken().Source(), string.Format("Preserved token, that represents a value of scale() function, should be Number token, but actually is '{0} with value '{1}''", value.GetToken().ValueKind(), value.GetToken().ToString())));
            return false;
        }
        parser.CountWhitespace();
        // One number alone is a uniform scale. "scale(2)" gives ScaleValue2.FromSingle(2).
        if (parser.IsAtEnd())
        {
            result = ScaleValue2.FromSingle(abscissa);
            return true;
        }
        ComponentValue2 comma = parser.Next();
        // A second number needs a comma before it. In "scale(2 3)", the entity after 2 is not a
        // comma, so the value fails.
        if (comma.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
        {
            errors.AddError(new ErrorDetails(comma.Source(), string.Format("There should be comma, represented as Preserved token, after abscissa '{0}', but actually is entity '{1}' with value '{2}'", abscissa.ToString(), comma.GetContentType().ToString(), comma.ToString())));
            return false;
        }
        if (comma.GetToken().ValueKind() != CssTokenKind.CommaToken)
        {
            errors.AddError(new ErrorDetails(comma.Source(), string.Format("There should be comma token after abscissa '{0}', but actually is token '{1}' with value '{2}'", abscissa.ToString(), comma.GetToken().ValueKind(), comma.GetToken().ToString())));
            return false;
        }
        parser.CountWhitespace();
        // A trailing comma with nothing after it, as in "scale(2,)", is rejected because the
        // ordinate is then required.
        if (parser.IsAtEnd())
        {
            errors.AddError(new ErrorDetails(parser.Source(), string.Format("Value of scale() function contains valid abscissa '{0}' and is followed by a comma token, but then is truncated, while, if comma is present, there should be mandatory ordinate", abscissa.ToString())));
            return false;
        }
        ComponentValue2 second = parser.Next();
        if (second.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
        {
            errors.AddError(new ErrorDetails(second.Source(), string.Format("Value of scale() function contains valid abscissa '{0}' with trailing comma, that should be followed by preserved token with valid ordinate, but actually is entity '{1}' with value '{2}'", abscissa.ToString(), second.GetContentType().ToString(), second.ToString())));
            return false;
        }
        if (second.GetToken().ValueKind() != CssTokenKind.NumberToken)
        {
            errors.AddError(new ErrorDetails(second.Source(), string.Format("Value of scale() function contains valid abscissa '{0}' with trailing comma, that should be followed by number token, but actually is token of type '{1}' and value '{2}'", abscissa.ToString(), second.GetToken().ValueKind(), second.GetToken().ToString())));
            return false;
        }
        NumericValue ordinate = ((NumberLiteral)second.GetToken()).GetNumericValue();
        parser.CountWhitespace();
        // Nothing may follow the ordinate. "scale(1, 2)" gives FromPair(1, 2), but "scale(1, 2,
        // 3)" fails here.
        if (!parser.IsAtEnd())
        {
            errors.AddError(new ErrorDetails(parser.Source(), string.Format("Value of scale() function contains valid abscissa '{0}' and ordinate '{1}' and after this should be ended, but actually is followed by unexpected entity '{2}' of type '{3}'", abscissa.ToString(), ordinate.ToString(), parser.PeekToken().GetContentType(), parser.PeekToken().ToString())));
            return false;
        }
        result = ScaleValue2.FromPair(abscissa, ordinate);
        return true;
    }
}
