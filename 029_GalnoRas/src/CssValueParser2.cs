/*
 * Parses one declaration value into a FlaggedValue<LengthRange>: either a single keyword from a
 * fixed set of three, or one or two non-negative lengths. Tokens are read left to right from the
 * stream, with whitespace skipped between items. The value must end at end of input, a semicolon
 * or an !important marker, and the last one sets the flag. Each rejection adds a FileLocation with
 * a formatted message to errors and returns null, so callers test for null rather than catch. One
 * length becomes LengthRange.Of(width) and two become LengthRange.Between(width, height).
 */
using System;

    internal static class CssValueParser2
    {
        internal static FlaggedValue<LengthRange> ParseDeclaration(CssTokenStream tokens, RuleCollection errors)
        {
            ComponentValueItem first, second = default(ComponentValueItem);

            NamedDimensionToken dimension, secondDimension = default(NamedDimensionToken);

            string keyword;

            FlaggedValue<LengthRange> keywordValue;

            NumericValue2 number;

            CssLength2 width;

            NumberToken numberToken;

            CssLength2 height;

            NumberToken secondNumberToken;

            CssLength2.Unit unit, secondUnit;

            // The count of whitespace items skipped is used only in the message reported when
            // nothing follows them.
            byte skipped = tokens.ConsumeWhitespace();

            // An empty value, such as only whitespace before the semicolon, is an error.
            if (tokens.IsAtStopper())
            {
                errors.Add(new FileLocation(tokens.Current().GetTarget(), string.Format(StringTable.Lookup(678500208), skipped)));

                return null;
            }

            first = tokens.Read();

            // A component whose value type is non-zero is refused before its preserved token is
            // looked at, so only plain tokens reach the type checks below.
            if (first.GetValueType() != 0)
            {
                errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678500034), first.GetValueType())));

                return null;
            }

            if (first.GetPreservedToken().GetTokenType() == CssTokenType.IdentifierToken)
            {
                keyword = ((IdentifierNode)first.GetPreservedToken()).GetName();

                // Keywords are compared ordinal and case-insensitive. The three accepted strings
                // map to the presets Level1, Level2 and Level5, and any other identifier is an
                // error.
                if (string.Equals(StringTable.Lookup(678468093), keyword, StringComparison.OrdinalIgnoreCase))
                {
                    keywordValue = FlaggedValue<LengthRange>.Level1;
                }
                else if (string.Equals(StringTable.Lookup(678468047), keyword, StringComparison.OrdinalIgnoreCase))
                {
                    keywordValue = FlaggedValue<LengthRange>.Level2;
                }
                else if (string.Equals(StringTable.Lookup(678467897), keyword, StringComparison.OrdinalIgnoreCase))
                {
                    keywordValue = FlaggedValue<LengthRange>.Level5;
                }
                else
                {
                    errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678499929), keyword)));

                    return null;
                }

                // A keyword must stand alone: after trailing whitespace only the end, a semicolon
                // or !important may follow, so a keyword followed by a length fails.
                tokens.ConsumeWhitespace();

                GalnoRas.HtmlCss.Css.Parsing.Stopper stopper = tokens.PeekStopper(); switch (stopper)
                {
                    case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
                    case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon: return keywordValue;
                    case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important: keywordValue.SetImportant(true); return keywordValue;
                    case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
                    default: errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678499601), keyword, tokens.PeekNext().GetValueType()))); return null;
                }
            }
            else if (first.GetPreservedToken().GetTokenType() == CssTokenType.DimensionToken)
            {
                dimension = (NamedDimensionToken)first.GetPreservedToken();

                // ParseUnit yields 0 for a unit name it does not know, and the error reports both
                // the token and its unit text.
                unit = CssLength2.ParseUnit(dimension.GetDimensionName());

                if (unit == 0)
                {
                    errors.Add(new FileLocation(dimension.GetTarget(), string.Format(StringTable.Lookup(678499339), dimension.ToString(), dimension.GetDimensionName())));

                    return null;
                }

                number = dimension.GetOwner();

                // Negative lengths are refused, while zero with a unit, such as 0px, passes this
                // check.
                if (number.GetSign() == NumericValue2.SignMode.Minus)
                {
                    errors.Add(new FileLocation(dimension.GetTarget(), string.Format(StringTable.Lookup(678521751), dimension.ToString(), dimension.GetOwner().ToString())));

                    return null;
                }

                width = CssLength2.FromNumber(dimension.GetOwner(), unit);
            }
            else if (first.GetPreservedToken().GetTokenType() == CssTokenType.NumberToken)
            {
                numberToken = (NumberToken)first.GetPreservedToken();

                number = numberToken.GetOwner();

                // A unitless number is accepted only when it is zero, so 0 becomes CssLength2.Zero
                // while 5 is an error.
                if (!number.IsZero())
                {
                    errors.Add(new FileLocation(numberToken.GetTarget(), string.Format(StringTable.Lookup(678521531), numberToken.ToString())));

                    return null;
                }

                width = CssLength2.Zero;
            }
            else if (first.GetPreservedToken().GetTokenType() == CssTokenType.PercentageToken)
            {
                errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678521366), first.GetPreservedToken().ToString())));

                return null;
            }
            else
            {
                errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678521333), first.GetPreservedToken().GetTokenType(), first.GetPreservedToken().ToString())));

                return null;
            }

            tokens.ConsumeWhitespace();

            // With one length and a stopper next, the result covers that length alone; for 10px
            // !important the flag is true, and for 10px; it is false.
            if (tokens.IsAtStopper())
            {
                return new FlaggedValue<LengthRange>(LengthRange.Of(width), tokens.PeekStopper() == GalnoRas.HtmlCss.Css.Parsing.Stopper.Important);
            }

            // The second item is checked the same way as the first, and its error messages also
            // include the width already parsed.
            second = tokens.Read();

            if (second.GetValueType() != 0)
            {
                errors.Add(new FileLocation(second.GetTarget(), string.Format(StringTable.Lookup(678521156), width.ToString(), second.GetValueType())));

                return null;
            }

            if (second.GetPreservedToken().GetTokenType() == CssTokenType.DimensionToken)
            {
                secondDimension = (NamedDimensionToken)second.GetPreservedToken();

                secondUnit = CssLength2.ParseUnit(secondDimension.GetDimensionName());

                // secondDimension gets the same unknown-unit and negative-sign checks as the first
                // dimension.
                if (secondUnit == 0)
                {
                    errors.Add(new FileLocation(secondDimension.GetTarget(), string.Format(StringTable.Lookup(678520858), width.ToString(), secondDimension.ToString(), secondDimension.GetDimensionName())));

                    return null;
                }

                number = secondDimension.GetOwner();

                if (number.GetSign() == NumericValue2.SignMode.Minus)
                {
                    errors.Add(new FileLocation(secondDimension.GetTarget(), string.Format(StringTable.Lookup(678522669), width.ToString(), secondDimension.ToString(), secondDimension.GetOwner().ToString())));

                    return null;
                }

                height = CssLength2.FromNumber(secondDimension.GetOwner(), secondUnit);
            }
            else if (second.GetPreservedToken().GetTokenType() == CssTokenType.NumberToken)
            {
                secondNumberToken = (NumberToken)second.GetPreservedToken();

                number = secondNumberToken.GetOwner();

                if (!number.IsZero())
                {
                    errors.Add(new FileLocation(secondNumberToken.GetTarget(), string.Format(StringTable.Lookup(678522424), width.ToString(), secondNumberToken.ToString())));

                    return null;
                }

                height = CssLength2.Zero;
            }
            else if (second.GetPreservedToken().GetTokenType() == CssTokenType.PercentageToken)
            {
                errors.Add(new FileLocation(second.GetTarget(), string.Format(StringTable.Lookup(678522322), width.ToString(), second.GetPreservedToken().ToString())));

                return null;
            }
            else
            {
                errors.Add(new FileLocation(second.GetTarget(), string.Format(StringTable.Lookup(678522104), width.ToString(), second.GetPreservedToken().GetTokenType(), second.GetPreservedToken().ToString())));

                return null;
            }

            // Two lengths must be followed by a stopper. For example, 0 4em !important yields
            // Between(Zero, 4em) flagged important, while a third item, as in 1px 2px 3px, is an
            // error.
            tokens.ConsumeWhitespace();

            switch (tokens.PeekStopper())
            {
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon: return new FlaggedValue<LengthRange>(LengthRange.Between(width, height), false);
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important: return new FlaggedValue<LengthRange>(LengthRange.Between(width, height), true);
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
                // The error points at the next item and reports both lengths and the second token.
                default: errors.Add(new FileLocation(tokens.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678519734), new object[] { width.ToString(), height.ToString(), second.GetPreservedToken().GetTokenType(), second.GetPreservedToken().ToString(), tokens.PeekNext().GetValueType() }))); return null;
            }
        }
    }
