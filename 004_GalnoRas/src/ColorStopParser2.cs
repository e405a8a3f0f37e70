/*
 * Parses a list of gradient color stops from a CSS value stream, writes each stop to a builder and
 * reports problems to an error reporter. TryParseColorStop loops once per stop. It reads a color,
 * then uses what follows to choose between a bare color, a color with a length or percentage
 * position, and the end of the list. A ';' is pushed back with Rewind(1) so the caller still sees
 * it. Any error is reported and ends the loop with false, but stops already written stay in the
 * builder.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

static class ColorStopParser2
{
    /// <summary>
    /// Example: for 'red 50%, blue' the first pass reads red, whitespace and 50%, writes red at 50%
    /// and consumes the comma. The second pass reads blue, finds nothing after it and returns true
    /// with two stops written. Empty input returns true and writes nothing.
    /// </summary>
    internal static bool TryParseColorStop(CssValueParser3 input, GradientBuilderBase outputBuilder, ErrorReporter3 context)
    {
        if (outputBuilder == null)
            throw new ArgumentNullException("outputBuilder");

        input.CountWhitespace();
        while (!input.IsAtEnd())
        {
            input.CountWhitespace();
            var firstEntity = input.Next();

            //Try parse of 'color' 
            var parsedColor = ColorParser.ParseColorValue(firstEntity, context);
            // ParseColorValue yields a nullable color; null means the entity is not a color, and
            // that fails the whole list.
            if (parsedColor == null)
            {
                context.Error(new ErrorDetails(firstEntity.Source(), string.Format("Cannot recognize an entity '{0}' of type '{1}' as valid color",
                    firstEntity.ToString(), firstEntity.GetEntityType())));
                return false;
            }
            
            //Try parse of color-stop: 'color' [ length{1, 2} | 0% | 100% ]? [ ',' | whitespace ]
            var secondEntity = input.Next();
            if (secondEntity == null) // there are no entities after the color, so it is last color-stop
            {
                outputBuilder.WriteColor(ColorStop2.FromColor(parsedColor.Value));
                return true;
            }

            // Cases: 'color' ..., or 'color',...
            if (secondEntity.GetEntityType() == EntityType.Token && secondEntity.GetToken().ValueKind() == CssTokenKind.CommaToken)
            {
                // After a comma the stop has no position, and the loop goes on to the next color.
                input.CountWhitespace();
                outputBuilder.WriteColor(ColorStop2.FromColor(parsedColor.Value));
            }
            // Cases: 'color'; or 'color'<whitespace>;
            else if (secondEntity.GetEntityType() == EntityType.Token && secondEntity.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
            {
                outputBuilder.WriteColor(ColorStop2.FromColor(parsedColor.Value));
                input.Rewind(1); // step back to ';'
                return true;
            }
            // Cases: 'color'<whitespace> [ <length> || none ], or 'color'<whitespace><whitespace>...
            else if (secondEntity.GetEntityType() == EntityType.Token && secondEntity.GetToken().ValueKind() == CssTokenKind.WhitespaceToken)
            {
                // Only one entity is read after the whitespace token, so that entity decides
                // whether a position is present.
                var thirdEntity = input.Next();
                if (thirdEntity == null) // no other entities after whitespace
                {
                    outputBuilder.WriteColor(ColorStop2.FromColor(parsedColor.Value));
                    return true;
                }

                if (thirdEntity.GetEntityType() == EntityType.Token && thirdEntity.GetToken().ValueKind() == CssTokenKind.CommaToken)
                {
                    input.CountWhitespace();
                    outputBuilder.WriteColor(ColorStop2.FromColor(parsedColor.Value));
                }
                else if (thirdEntity.GetEntityType() == EntityType.Token && thirdEntity.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
                {
                    outputBuilder.WriteColor(ColorStop2.FromColor(parsedColor.Value));
                    input.Rewind(1); // step back to ';'
                    return true;
                }
                else if (thirdEntity.GetEntityType() == EntityType.Token &&
                    (thirdEntity.GetToken().ValueKind() == CssTokenKind.DimensionToken ||
                    thirdEntity.GetToken().ValueKind() == CssTokenKind.PercentageToken ||
                    thirdEntity.GetToken().ValueKind() == CssTokenKind.NumberToken))
                {
                    // The numeric token's text, such as '50%', '10px' or '0', is parsed again as a
                    // Length.
                    var literalPosition = ((NumericToken)thirdEntity.GetToken()).ToString();
                    Length position;
                    if (!Length.TryParse(literalPosition, out position))
                    {
                        context.Error(new ErrorDetails(thirdEntity.Source(), string.Format("Cannot parse a string '{0}' as valid position value of Length type",
                            literalPosition)));
                        return false;
                    }

                    // A bare number other than zero is rejected: '0' passes as a position, '5'
                    // does not.
                    if (position.IsUnitlessNonZero)
                    {
                        context.Error(new ErrorDetails(thirdEntity.Source(), string.Format("Unitless non-zero position '{0}' is prohibited in color stops",
                            position.SerializeDefault())));
                        return false;
                    }

                    // The stop is written with its position before the separator is checked, so a
                    // bad separator still leaves it in the builder.
                    outputBuilder.WriteColor(ColorStop2.FromColorAndPosition(parsedColor.Value, position));

                    // next entry must be comma or semicolon
                    input.CountWhitespace();
                    var lastEntity = input.Next();
                    if (lastEntity == null) // there are nothing after last color stop
                    {
                        return true;
                    }

                    if (lastEntity.GetEntityType() == EntityType.Token && lastEntity.GetToken().ValueKind() == CssTokenKind.CommaToken)
                    {
                        //all is OK, let's continue iterations
                        input.CountWhitespace();
                    }
                    else if (lastEntity.GetEntityType() == EntityType.Token && lastEntity.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
                    {
                        input.Rewind(1); // step back to ';'
                        return true;
                    }
                    else
                    {
                        // Anything other than end of input, a comma or ';' after a position fails,
                        // for example the second length in 'red 10% 20%'.
                        context.Error(new ErrorDetails(lastEntity.Source(), string.Format(
                            "Comma token is expected after position '{0}' in last color stop, but instead is '{1}' entity of '{2}' type",
                            position.SerializeDefault(),
                            lastEntity.ToString(), lastEntity.GetEntityType())));
                        return false;
                    }
                }
                else
                {
                    // Reached when the whitespace is followed by something other than end of
                    // input, a comma, ';' or a numeric token. The message casts the whitespace
                    // token to WhitespaceRun to report how many whitespaces were seen.
                    context.Error(new ErrorDetails(thirdEntity.Source(), string.Format(
                        "'Numeric token base' with position value is expected after color component ('{0}') of color stop, followed by {1} whitespace(s), but instead there is '{2}' entity of '{3}' type",
                        parsedColor.Value.SerializeDefault(),
                        ((WhitespaceRun)secondEntity.GetToken()).GetCount(),
                        thirdEntity.ToString(), thirdEntity.GetEntityType())));
                    return false;
                }

            }
            else
            {
                //something went wrong - either wrong stop position description or unrecognized entity after color
                context.Error(new ErrorDetails(secondEntity.Source(), string.Format(
                    "Comma or whitespace token is expected after color component ('{0}') of color stop, but instead there is '{1}' entity of '{2}' type",
                    parsedColor.Value.SerializeDefault(),
                    secondEntity.ToString(), secondEntity.GetEntityType())));
                return false;
            }
        }

        // Reached when the input runs out at the top of the loop, such as after a trailing comma,
        // and counts as success.
        return true;
    }
}
