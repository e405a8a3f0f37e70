/// <summary>
/// Parses a comma-separated list in which each item is a color, optionally followed by whitespace
/// and a number, percentage or dimension token, and appends one CssValue2 per item to values. Each
/// loop pass reads one item and then its separator. A comma continues the loop, a semicolon is
/// pushed back and ends the list, and end of input also ends it. Any other token, an unreadable
/// color or a rejected length adds a located error to errors and returns false, and items parsed
/// before that point stay in values. For example "red 2px, blue" yields a sized red value followed
/// by a plain blue one.
/// </summary>
internal static class BorderRadiusParser
{
    internal static bool TryParse(CssTokenStream stream, ItemCollection2 values, RuleCollection errors)
    {
        // A null target collection is rejected before any token is read, so the stream position is
        // unchanged when this throws.
        if (values == null)
            throw new System.ArgumentNullException(StringTable.Lookup(678493979));
        stream.ConsumeWhitespace();
        while (!stream.IsAtEnd())
        {
            stream.ConsumeWhitespace();
            ComponentValueItem first = stream.Read();
            // Every item must start with a color; when ColorParser returns no value, the error
            // carries the token text and its value type.
            System.Nullable<CssColor> color = ColorParser.ParseColor(first, errors);
            if (!color.HasValue)
            {
                errors.Add((INamed2)new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678493968), (object)first.ToString(), (object)first.GetValueType())));
                return false;
            }
            
            // A null read means the color was the last token, so it is stored without a length and
            // parsing succeeds.
            ComponentValueItem separator = stream.Read();
            if (separator == null)
            {
                CssValue2 lastValue = CssValue2.FromPrimary(color.Value);
                values.AddItem(lastValue);
                return true;
            }

            ComponentValueItem next;
            // A comma directly after the color stores the plain color, skips any whitespace and
            // goes on to the next item.
            if (separator.GetValueType() == ComponentValueType.PreservedToken && separator.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.CommaToken)
            {
                stream.ConsumeWhitespace();
                CssValue2 listedValue = CssValue2.FromPrimary(color.Value);
                values.AddItem(listedValue);
            }
            else if (separator.GetValueType() == ComponentValueType.PreservedToken && separator.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
            {
                // Rewind(1) puts the semicolon back into the stream so the caller still sees the
                // end of the declaration.
                values.AddItem(CssValue2.FromPrimary(color.Value));
                stream.Rewind(1);
                return true;
            }
            else if (separator.GetValueType() == ComponentValueType.PreservedToken && separator.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.WhitespaceToken)
            {
                // After whitespace, the next token decides the form: end of input, a comma or a
                // semicolon give a plain color, and a numeric token gives a sized color.
                next = stream.Read();
                if (next == null)
                {
                    CssValue2 trailingValue = CssValue2.FromPrimary(color.Value);
                    values.AddItem(trailingValue);
                    return true;
                }
                else
                {
                    ComponentValueItem after;
                    string text;
                    if (next.GetValueType() == ComponentValueType.PreservedToken && next.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.CommaToken)
                    {
                        stream.ConsumeWhitespace();
                        CssValue2 spacedValue = CssValue2.FromPrimary(color.Value);
                        values.AddItem(spacedValue);
                    }
                    else if (next.GetValueType() == ComponentValueType.PreservedToken && next.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
                    {
                        values.AddItem(CssValue2.FromPrimary(color.Value));
                        stream.Rewind(1);
                        return true;
                    }
                    else if (next.GetValueType() == ComponentValueType.PreservedToken && (next.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.DimensionToken || next.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.PercentageToken || next.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.NumberToken))
                    {
                        // The token's text, such as "10px" or "50%", is parsed again into a
                        // CssLength2, and a failure is reported with that text.
                        text = ((ComponentBase)(object) next.GetPreservedToken()).ToString();
                        CssLength2 length;
                        if (!CssLength2.dsz(text, out length))
                        {
                            errors.Add((INamed2)new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678494036), (object)text)));
                            return false;
                        }
                        // A length for which dti() returns true is rejected with its own error
                        // even though it parsed.
                        if (length.dti())
                        {
                            errors.Add((INamed2)new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678493923), (object)length.ToString())));
                            return false;
                        }
                        
                        CssValue2 sizedValue = CssValue2.FromPrimaryWithUnit(color.Value, length);
                        values.AddItem(sizedValue);
                        stream.ConsumeWhitespace();
                        // After a sized item only end of input or a comma may follow, and
                        // whitespace is skipped first, so "red 2px ,blue" is accepted.
                        after = stream.Read();
                        if (after == null)
                        {
                            return true;
                        }
                        else if (after.GetValueType() == ComponentValueType.PreservedToken && after.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.CommaToken)
                        {
                            stream.ConsumeWhitespace();
                        }
                        else
                        {
                            // Any other token after the length, for example a second length as in
                            // "red 2px 3px", is an error naming the length and the unexpected
                            // token.
                            errors.Add((INamed2)new FileLocation(after.GetTarget(), string.Format(StringTable.Lookup(678493735), (object)length.ToString(), (object)after.ToString(), (object)PositionExtensions.GetDescription(after.GetValueType()))));
                            return false;
                        }
                    }
                    else
                    {
                        // Whitespace followed by something that is neither a separator nor a
                        // numeric token is reported with the color, the whitespace width and the
                        // offending token.
                        errors.Add((INamed2)new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678493782), (object)color.Value.ToString(), (object)((IndentationToken)(object) separator.GetPreservedToken()).GetWidth(), (object)next.ToString(), (object)PositionExtensions.GetDescription(next.GetValueType()))));
                        return false;
                    }
                }
            }
            else
            {
                // A separator that is not a comma, a semicolon or whitespace fails the whole list
                // at this item.
                errors.Add((INamed2)new FileLocation(separator.GetTarget(), string.Format(StringTable.Lookup(678493471), (object)color.Value.ToString(), (object)separator.ToString(), (object)PositionExtensions.GetDescription(separator.GetValueType()))));
                return false;
            }
        }
        // Reached when a comma is followed by end of input, so a trailing "red," succeeds with one
        // value, or when the input held only whitespace, in which case values is left unchanged.
        return true;
    }
}
