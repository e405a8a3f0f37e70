/*
 * Reads a property value from a CSS component-value stream into a TransformValue: either one of
 * four keyword values or a list of functions, each of which yields an angle or a size.
 * ParseLineStyle dispatches on the first item, ParseFunctionList loops over function blocks, and
 * ParseFunction chooses TryParseAngle or TryParseSize by function name, giving each a fresh stream
 * over that function's arguments. Every failure adds a located message to the shared errors
 * collection and returns null or false. A trailing semicolon is left unconsumed on both the
 * keyword and the function path, so the caller still sees the end of the declaration.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Parses CSS component values.
/// </summary>
internal static class ComponentValueParser
{
    /// <summary>
    /// Leading whitespace is skipped before the empty check, so a value made only of whitespace is
    /// reported as missing; every error path records a message and returns null.
    /// </summary>
    internal static TransformValue ParseLineStyle(CssTokenStream stream, RuleCollection errors)
    {
        stream.ConsumeWhitespace();
        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.GetTarget(), StringTable.Lookup(678548494)));
            return null;
        }

        ComponentValueItem item = stream.Read();
        if (item.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
        {
            IStyleToken token = item.GetPreservedToken();
            if (token.GetTokenType() != CssTokenType.IdentToken)
            {
                errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678548559), token.GetTokenType(), token.ToString())));
                return null;
            }

            // The cast relies on the IdentToken check above, and each keyword comparison ignores
            // case.
            string keyword = ((IdentifierNode)token).GetName();
            TransformValue result;
            if (string.Equals(StringTable.Lookup(678501645), keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = TransformValue.None;
            }
            else if (string.Equals(StringTable.Lookup(678468093), keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = TransformValue.Inherit;
            }
            else if (string.Equals(StringTable.Lookup(678468047), keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = TransformValue.Initial;
            }
            else if (string.Equals(StringTable.Lookup(678467897), keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = TransformValue.Unset;
            }
            else
            {
                errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678570968), keyword)));
                return null;
            }

            // After a keyword only whitespace may follow, up to the end of the stream or a
            // semicolon; anything else, for example a second keyword, makes the whole value
            // invalid.
            stream.ConsumeWhitespace();
            if (stream.IsAtEnd())
            {
                return result;
            }

            // A semicolon ends the value and is left in the stream for the caller.
            if (stream.PeekNext().GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken
                && stream.PeekNext().GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
            {
                return result;
            }

            errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678570871), keyword, stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
            return null;
        }

        // A bracketed block is never accepted for this value.
        if (item.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock)
        {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678570499), item.ToString())));
            return null;
        }

        // Read has already consumed the function block, so Rewind(1) steps back one item and lets
        // ParseFunctionList read it again as its first element.
        if (item.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock)
        {
            stream.Rewind(1);
            return ParseFunctionList(stream, errors);
        }

        // Reached only when the item is none of the three component-value kinds handled above.
        throw new InvalidOperationException(StringTable.Lookup(678570479));
    }

    /// <summary>
    /// Accepts function blocks separated by whitespace, stopping at the end of the stream or at a
    /// semicolon. position counts functions from 1 and is used only in error messages. A function
    /// that fails to parse records its own error and adds nothing to the list, and the loop goes on
    /// to the next item.
    /// </summary>
    private static TransformValue ParseFunctionList(CssTokenStream stream, RuleCollection errors)
    {
        List<IValueNode> functions = new List<IValueNode>();
        int position = 1;
        while (!stream.IsAtEnd())
        {
            ComponentValueItem item = stream.Read();
            if (item.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken
                && item.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
            {
                break;
            }

            if (item.GetValueType() != GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock)
            {
                errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678570276), item.GetValueType(), item.ToString(), position)));
                return null;
            }

            ParseFunction(item.GetFunctionBlock(), functions, errors);
            if (stream.IsAtEnd())
            {
                break;
            }

            // Exactly one separator item is read between functions: whitespace continues, a
            // semicolon ends the loop, anything else is an error. Two function blocks with nothing
            // between them therefore fail, because the second block is read as the separator.
            ComponentValueItem separator = stream.Read();
            if (separator.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
            {
                if (separator.GetPreservedToken().GetTokenType() != CssTokenType.WhitespaceToken)
                {
                    if (separator.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
                    {
                        break;
                    }

                    errors.Add(new FileLocation(separator.GetTarget(), string.Format(StringTable.Lookup(678570164), position, separator.GetPreservedToken().GetTokenType(), separator.GetPreservedToken().ToString())));
                    return null;
                }
            }
            else
            {
                errors.Add(new FileLocation(separator.GetTarget(), string.Format(StringTable.Lookup(678569994), position, separator.GetValueType(), separator.ToString())));
                return null;
            }

            position++;
        }

        // If the loop stopped on a semicolon, step back so it stays in the stream for the caller.
        if (stream.Current().GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken
            && stream.Current().GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
        {
            stream.Rewind(1);
        }

        // An empty list, for example when every function failed to parse, is reported at the
        // current item together with the last position number.
        if (functions.Count > 0)
        {
            return new TransformValue(functions);
        }

        errors.Add(new FileLocation(stream.Current().GetTarget(), string.Format(StringTable.Lookup(678571910), position)));
        return null;
    }

    /// <summary>
    /// Dispatches on the function name, compared without case, to one of two argument parsers; an
    /// unknown name is an error. On success exactly one value is appended to functions. A
    /// recognised function with no argument items returns false without adding any message here.
    /// </summary>
    private static bool ParseFunction(ParenthesizedArguments function, List<IValueNode> functions, RuleCollection errors)
    {
        if (function == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678571898));
        }

        if (functions == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678571895));
        }

        string name = function.GetOwner().GetName();
        if (string.Equals(StringTable.Lookup(678571852), name, StringComparison.OrdinalIgnoreCase))
        {
            WrappedValue angle;
            if (!EnumerableExtensions.IsEmptySequence<ComponentValueItem>(function.GetArguments())
                && TryParseAngle(new CssTokenStream(function.GetArguments()), out angle, errors))
            {
                functions.Add(angle);
                return true;
            }

            return false;
        }

        if (string.Equals(StringTable.Lookup(678571871), name, StringComparison.OrdinalIgnoreCase))
        {
            CssSize size;
            if (!EnumerableExtensions.IsEmptySequence<ComponentValueItem>(function.GetArguments())
                && TryParseSize(new CssTokenStream(function.GetArguments()), out size, errors))
            {
                functions.Add(size);
                return true;
            }

            return false;
        }

        errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678571691), name)));
        return false;
    }

    /// <summary>
    /// Accepts exactly one angle with only whitespace around it: a dimension whose unit
    /// AngleConverter recognises, or a plain number that is zero. So '0' yields AngleConverter.Zero
    /// while '5' is rejected. angle is preset to zero so it holds a defined value on every failure
    /// path.
    /// </summary>
    private static bool TryParseAngle(CssTokenStream stream, out WrappedValue angle, RuleCollection errors)
    {
        angle = new WrappedValue(AngleConverter.Zero);
        stream.ConsumeWhitespace();
        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.GetTarget(), StringTable.Lookup(678571649)));
            return false;
        }

        ComponentValueItem item = stream.Read();
        if (item.GetValueType() != GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678571764), item.GetValueType(), item.ToString())));
            return false;
        }

        if (item.GetPreservedToken().GetTokenType() == CssTokenType.NumberToken)
        {
            NumberToken number = (NumberToken)item.GetPreservedToken();
            if (number.GetValue().IsZero())
            {
                angle = new WrappedValue(AngleConverter.Zero);
            }
            else
            {
                errors.Add(new FileLocation(number.GetTarget(), string.Format(StringTable.Lookup(678571631), number.ToString())));
                return false;
            }
        }
        else if (item.GetPreservedToken().GetTokenType() == CssTokenType.DimensionToken)
        {
            NamedDimensionToken dimension = (NamedDimensionToken)item.GetPreservedToken();
            AngleConverter.Unit unit = AngleConverter.ParseUnit(dimension.GetDimensionName());
            if (unit == AngleConverter.Unit.Unknown)
            {
                errors.Add(new FileLocation(dimension.GetTarget(), string.Format(StringTable.Lookup(678571426), dimension.GetDimensionName(), dimension.ToString())));
                return false;
            }

            AngleConverter value = AngleConverter.FromValue(dimension.GetValue(), unit);
            angle = new WrappedValue(value);
        }
        else
        {
            errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678571488), item.GetPreservedToken().GetTokenType(), item.GetPreservedToken().ToString())));
            return false;
        }

        // Anything left after the angle, such as a second value, fails the parse even though angle
        // already holds the parsed value.
        stream.ConsumeWhitespace();
        if (!stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.GetTarget(), string.Format(StringTable.Lookup(678571337), angle.GetValue().ToString(), stream.PeekNext().ToString())));
            return false;
        }

        return true;
    }

    /// <summary>
    /// Parses one unitless number, or two separated by a comma, with optional whitespace around
    /// each. One number goes through CssSize.FromReader and two through CssSize.FromReaders, so '2'
    /// and '2, 3' succeed, while '2 3' fails because the second number is read where the comma must
    /// be, and '2,' fails for lack of a second number.
    /// </summary>
    private static bool TryParseSize(CssTokenStream stream, out CssSize size, RuleCollection errors)
    {
        // size starts as CssSize.Empty so every false return leaves it set.
        size = CssSize.Empty;
        stream.ConsumeWhitespace();
        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.GetTarget(), StringTable.Lookup(678571251)));
            return false;
        }

        ComponentValueItem item = stream.Read();
        if (item.GetValueType() != GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678571047), item.GetValueType(), item.ToString())));
            return false;
        }

        NumericValue2 first;
        if (item.GetPreservedToken().GetTokenType() == CssTokenType.NumberToken)
        {
            first = ((NumberToken)item.GetPreservedToken()).GetValue();
        }
        else
        {
            errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678571099), item.GetPreservedToken().GetTokenType(), item.GetPreservedToken().ToString())));
            return false;
        }

        stream.ConsumeWhitespace();
        if (stream.IsAtEnd())
        {
            size = CssSize.FromReader(first);
            return true;
        }

        ComponentValueItem separator = stream.Read();
        if (separator.GetValueType() != GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(separator.GetTarget(), string.Format(StringTable.Lookup(678568920), first.ToString(), separator.GetValueType().ToString(), separator.ToString())));
            return false;
        }

        if (separator.GetPreservedToken().GetTokenType() != CssTokenType.CommaToken)
        {
            errors.Add(new FileLocation(separator.GetTarget(), string.Format(StringTable.Lookup(678568799), first.ToString(), separator.GetPreservedToken().GetTokenType(), separator.GetPreservedToken().ToString())));
            return false;
        }

        stream.ConsumeWhitespace();
        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.GetTarget(), string.Format(StringTable.Lookup(678568690), first.ToString())));
            return false;
        }

        ComponentValueItem next = stream.Read();
        if (next.GetValueType() != GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678568356), first.ToString(), next.GetValueType().ToString(), next.ToString())));
            return false;
        }

        if (next.GetPreservedToken().GetTokenType() != CssTokenType.NumberToken)
        {
            errors.Add(new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678568315), first.ToString(), next.GetPreservedToken().GetTokenType(), next.GetPreservedToken().ToString())));
            return false;
        }

        NumericValue2 second = ((NumberToken)next.GetPreservedToken()).GetValue();
        // Any item after the second number makes the whole size invalid.
        stream.ConsumeWhitespace();
        if (!stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.GetTarget(), string.Format(StringTable.Lookup(678567979), first.ToString(), second.ToString(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
            return false;
        }

        size = CssSize.FromReaders(first, second);
        return true;
    }
}
