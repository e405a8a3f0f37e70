/*
 * Reads a comma-separated list of color stops and appends one ColorStop per entry to
 * outputBuilder. Each stop is a color, optionally followed by whitespace and a numeric position.
 * On the first malformed token it adds a ParseError to errors and returns false, and stops already
 * added stay in place. Parsing succeeds at end of input, or at a semicolon, which is stepped back
 * over so the caller still reads it. For example, "red 10%, blue" adds red at 10% and then blue
 * without a position.
 */
using System;
using GalnoRas.Viewer.Drawing;

internal static class ColorStopParser
{
    internal static bool ParseColorStops(CssTokenReader reader, RepeatableContainer outputBuilder, ItemCollection3 errors)
    {
        // Only outputBuilder is checked; reader and errors are used unguarded.
        if (outputBuilder == null)
            throw new ArgumentNullException("outputBuilder");

        reader.ConsumeWhitespace();
        // An empty input, or one ending in a trailing comma, leaves the loop and returns true, so
        // "red," yields a single stop.
        while (!reader.IsAtEnd())
        {
            reader.ConsumeWhitespace();
            ComponentValue colorValue = reader.ConsumeComponentValue();
            Argb32Color? color = ColorParser2.ParseColorValue(colorValue, errors);
            if (!color.HasValue)
            {
                errors.Add(new ParseError(colorValue.Range(), string.Format(
                    "Cannot recognize an entity '{0}' of type '{1}' as valid color",
                    colorValue.ToString(),
                    colorValue.ReadContentType())));
                return false;
            }

            // The token after the color decides the shape: end of input, a comma or a semicolon
            // close a stop without a position, whitespace announces a position, and anything else
            // is an error.
            ComponentValue separator = reader.ConsumeComponentValue();
            if (separator == null)
            {
                outputBuilder.AddItem(ColorStop.FromColor(color.Value));
                return true;
            }

            if (IsToken(separator, CssTokenType.CommaToken))
            {
                reader.ConsumeWhitespace();
                outputBuilder.AddItem(ColorStop.FromColor(color.Value));
                continue;
            }

            if (IsToken(separator, CssTokenType.SemicolonToken))
            {
                outputBuilder.AddItem(ColorStop.FromColor(color.Value));
                // Stepping back one value leaves the semicolon unread for the caller that owns the
                // declaration.
                reader.StepBack(1);
                return true;
            }

            if (!IsToken(separator, CssTokenType.WhitespaceToken))
            {
                errors.Add(new ParseError(separator.Range(), string.Format(
                    "Comma or whitespace token is expected after color component ('{0}') of color stop, but instead there is '{1}' entity of '{2}' type",
                    color.Value.ToString(),
                    separator.ToString(),
                    EnumExtensions.GetDescription(separator.ReadContentType()))));
                return false;
            }

            // Whitespace followed directly by a separator, as in "red ,", still closes a stop
            // without a position.
            ComponentValue position = reader.ConsumeComponentValue();
            if (position == null)
            {
                outputBuilder.AddItem(ColorStop.FromColor(color.Value));
                return true;
            }

            if (IsToken(position, CssTokenType.CommaToken))
            {
                reader.ConsumeWhitespace();
                outputBuilder.AddItem(ColorStop.FromColor(color.Value));
                continue;
            }

            if (IsToken(position, CssTokenType.SemicolonToken))
            {
                outputBuilder.AddItem(ColorStop.FromColor(color.Value));
                reader.StepBack(1);
                return true;
            }

            // Only dimension, percentage and number tokens can be positions; the token's text, not
            // a numeric value, is reparsed as a CssLength2.
            if (position.ReadContentType() == ComponentValueType.PreservedToken
                && (position.GetPreservedToken().Shape() == CssTokenType.DimensionToken
                    || position.GetPreservedToken().Shape() == CssTokenType.PercentageToken
                    || position.GetPreservedToken().Shape() == CssTokenType.NumberToken))
            {
                string positionText = ((NumericTokenBase)position.GetPreservedToken()).ToString();
                CssLength2 length;
                if (!CssLength2.TryParse(positionText, out length))
                {
                    errors.Add(new ParseError(position.Range(), string.Format(
                        "Cannot parse a string '{0}' as valid position value of Length type",
                        positionText)));
                    return false;
                }

                // A length flagged by IsUnitlessNonZero is rejected here, before any stop is added
                // for this color.
                if (length.IsUnitlessNonZero())
                {
                    errors.Add(new ParseError(position.Range(), string.Format(
                        "Unitless non-zero position '{0}' is prohibited in color stops",
                        length.ToString())));
                    return false;
                }

                outputBuilder.AddItem(ColorStop.FromColorAndPosition(color.Value, length));
                reader.ConsumeWhitespace();

                // After a position, only a comma, a semicolon or end of input may follow.
                ComponentValue next = reader.ConsumeComponentValue();
                if (next == null)
                    return true;

                if (IsToken(next, CssTokenType.SemicolonToken))
                {
                    reader.StepBack(1);
                    return true;
                }

                // A comma after a position starts the next stop; whitespace before it was already
                // skipped.
                if (IsToken(next, CssTokenType.CommaToken))
                {
                    reader.ConsumeWhitespace();
                    continue;
                }

                errors.Add(new ParseError(next.Range(), string.Format(
                    "Comma token is expected after position '{0}' in last color stop, but instead is '{1}' entity of '{2}' type",
                    length.ToString(),
                    next.ToString(),
                    EnumExtensions.GetDescription(next.ReadContentType()))));
                return false;
            }

            // The WhitespaceToken cast holds because every non-whitespace separator has already
            // returned; its length only feeds the message.
            errors.Add(new ParseError(position.Range(), string.Format(
                "'Numeric token base' with position value is expected after color component ('{0}') of color stop, followed by {1} whitespace(s), but instead there is '{2}' entity of '{3}' type",
                color.Value.ToString(),
                ((WhitespaceToken)separator.GetPreservedToken()).GetLength(),
                position.ToString(),
                EnumExtensions.GetDescription(position.ReadContentType()))));
            return false;
        }

        // Reached only on empty input or when the reader runs out right after a comma-terminated
        // stop.
        return true;
    }

    private static bool IsToken(ComponentValue value, CssTokenType tokenType)
    {
        return value.ReadContentType() == ComponentValueType.PreservedToken
            && value.GetPreservedToken().Shape() == tokenType;
    }
}
