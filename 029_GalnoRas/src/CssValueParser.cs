/*
 * Parses a single declaration value from a CssTokenStream into a FlaggedValue<T>, the value plus
 * an important flag, for four value types: AlgorithmKind, ProcessingMode, FontWeightStyle and
 * LengthValue2. Every method follows the same order. It skips whitespace, checks for end of input,
 * reads one item, puts back a premature semicolon, and requires a preserved token. It then runs a
 * type-specific branch and finally checks what follows the value to decide whether it ends cleanly
 * or is marked important. Each rejection adds a FileLocation describing the problem to errors and
 * returns null rather than a partial value, so callers must test for null.
 */
using GalnoRas.HtmlCss.Css.Parsing;

internal static class CssValueParser {
    /// <summary>
    /// Parses a keyword value.
    /// </summary>
    /// <param name="stream">The token stream.</param>
    /// <param name="errors">The errors to write to.</param>
    /// <returns>The parsed value, or null if the value is invalid.</returns>
    internal static FlaggedValue<AlgorithmKind> ParseEnumValue(CssTokenStream stream, RuleCollection errors) {
        ComponentValueItem item;
        FlaggedValue<AlgorithmKind> result;
        string name;
        System.StringComparison comparison;
        // ConsumeWhitespace returns how many whitespace items it skipped. That count is only used
        // in the end-of-input message, so leading whitespace before the keyword is otherwise
        // harmless.
        int skipped = stream.ConsumeWhitespace();
        // Empty or all-whitespace input stops here. The location comes from Current() because
        // there is no following item to point at.
        if (stream.IsAtEnd()) {
            errors.Add(new FileLocation(stream.Current().GetTarget(), string.Format(StringTable.Lookup(678517162), skipped)));
            return null;
        }
        // Read advances past the item. The semicolon check below has to undo that so the stream is
        // left where it was found.
        item = stream.Read();
        if (item.GetValueType() == ComponentValueType.PreservedToken && item.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken) {
            // A semicolon where the value should be means the declaration has no value. Rewind(1)
            // pushes it back so the caller still sees the terminator, and null reports the missing
            // value.
            stream.Rewind(1);
            errors.Add(new FileLocation(item.GetTarget(), StringTable.Lookup(678517189)));
            return null;
        }
        // Only preserved tokens can carry an identifier. Any other component value kind is
        // reported using its description and its text.
        if (item.GetValueType() != ComponentValueType.PreservedToken) {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678516997), PositionExtensions.GetDescription(item.GetValueType()), item.ToString())));
            return null;
        }
        if (item.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken) {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678516889), item.GetPreservedToken().GetTokenType(), item.GetPreservedToken().ToString())));
            return null;
        }
        // The cast is valid because the token type was just checked to be IdentToken.
        name = ((IdentifierNode)item.GetPreservedToken()).GetName();
        AlgorithmKind kind;
        // The type's own TryParse is tried first. Only when it fails are the five shared keyword
        // strings compared ordinal and case-insensitive, mapping in order to Level1 through
        // Level5. An identifier matching neither is reported by name.
        if (!AlgorithmKind.TryParse(name, out kind)) {
            comparison = System.StringComparison.OrdinalIgnoreCase;
            if (string.Equals(StringTable.Lookup(678468093), name, comparison)) {
                result = FlaggedValue<AlgorithmKind>.Level1;
            } else if (string.Equals(StringTable.Lookup(678468047), name, comparison)) {
                result = FlaggedValue<AlgorithmKind>.Level2;
            } else if (string.Equals(StringTable.Lookup(678468057), name, comparison)) {
                result = FlaggedValue<AlgorithmKind>.Level3;
            } else if (string.Equals(StringTable.Lookup(678468052), name, comparison)) {
                result = FlaggedValue<AlgorithmKind>.Level4;
            } else if (string.Equals(StringTable.Lookup(678467897), name, comparison)) {
                result = FlaggedValue<AlgorithmKind>.Level5;
            } else {
                errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678516740), name)));
                return null;
            }
            // The level keyword must also be the whole value. After whitespace, end of input or a
            // semicolon returns it unflagged, the important stopper flags it through SetImportant,
            // and anything else is an error naming the level and the unexpected next item.
            stream.ConsumeWhitespace();
            GalnoRas.HtmlCss.Css.Parsing.Stopper keywordStopper = stream.PeekStopper();
            switch (keywordStopper) {
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
                return result;
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
                result.SetImportant(true);
                return result;
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678518765), result.GetLevel().ToString(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
            }
        }
        // Same trailing rule for a recognised AlgorithmKind: Eof or Semicolon gives the flag
        // false, Important gives true. A second token after the keyword, such as another
        // identifier, makes the whole value invalid.
        stream.ConsumeWhitespace();
        switch (stream.PeekStopper()) {
        case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
        case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
            result = new FlaggedValue<AlgorithmKind>(kind, false);
            return result;
        case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
            result = new FlaggedValue<AlgorithmKind>(kind, true);
            return result;
        case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
        default:
            errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678518437), kind.GetKeyword(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
            return null;
        }
    }
    /// <summary>
    /// Parses a keyword value.
    /// </summary>
    /// <param name="stream">The token stream.</param>
    /// <param name="errors">The errors to write to.</param>
    /// <returns>The parsed value, or null if the value is invalid.</returns>
    internal static FlaggedValue<ProcessingMode> ParseModeValue(CssTokenStream stream, RuleCollection errors) {
        // Mirrors ParseEnumValue step for step, differing only in the target type ProcessingMode
        // and the error message ids. A change to the shared flow in one method has to be repeated
        // in the other to keep them consistent.
        ComponentValueItem item;
        FlaggedValue<ProcessingMode> result;
        string name;
        System.StringComparison comparison;
        // The skipped count again only feeds the end-of-input message below.
        int skipped = stream.ConsumeWhitespace();
        if (stream.IsAtEnd()) {
            errors.Add(new FileLocation(stream.Current().GetTarget(), string.Format(StringTable.Lookup(678518393), skipped)));
            return null;
        }
        // As in the other parsers, the item is consumed before inspection. Only the semicolon case
        // restores it.
        item = stream.Read();
        if (item.GetValueType() == ComponentValueType.PreservedToken && item.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken) {
            stream.Rewind(1);
            errors.Add(new FileLocation(item.GetTarget(), StringTable.Lookup(678518250)));
            return null;
        }
        if (item.GetValueType() != ComponentValueType.PreservedToken) {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678518056), PositionExtensions.GetDescription(item.GetValueType()), item.ToString())));
            return null;
        }
        if (item.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken) {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678517922), item.GetPreservedToken().GetTokenType(), item.GetPreservedToken().ToString())));
            return null;
        }
        name = ((IdentifierNode)item.GetPreservedToken()).GetName();
        ProcessingMode mode;
        // ProcessingMode.TryParse takes precedence. The five level keywords, looked up with the
        // same string ids as the other methods, are the fallback, so a name accepted by TryParse
        // never becomes a level value.
        if (!ProcessingMode.TryParse(name, out mode)) {
            comparison = System.StringComparison.OrdinalIgnoreCase;
            if (string.Equals(StringTable.Lookup(678468093), name, comparison)) {
                result = FlaggedValue<ProcessingMode>.Level1;
            } else if (string.Equals(StringTable.Lookup(678468047), name, comparison)) {
                result = FlaggedValue<ProcessingMode>.Level2;
            } else if (string.Equals(StringTable.Lookup(678468057), name, comparison)) {
                result = FlaggedValue<ProcessingMode>.Level3;
            } else if (string.Equals(StringTable.Lookup(678468052), name, comparison)) {
                result = FlaggedValue<ProcessingMode>.Level4;
            } else if (string.Equals(StringTable.Lookup(678467897), name, comparison)) {
                result = FlaggedValue<ProcessingMode>.Level5;
            } else {
                errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678517795), name)));
                return null;
            }
            // Level results are returned only when nothing but whitespace precedes end of input, a
            // semicolon or the important marker.
            stream.ConsumeWhitespace();
            GalnoRas.HtmlCss.Css.Parsing.Stopper keywordStopper = stream.PeekStopper();
            switch (keywordStopper) {
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
                return result;
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
                result.SetImportant(true);
                return result;
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678515594), result.GetLevel().ToString(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
            }
        }
        // For a parsed mode, the stopper alone decides the important flag of the new FlaggedValue.
        stream.ConsumeWhitespace();
        switch (stream.PeekStopper()) {
        case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
        case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
            result = new FlaggedValue<ProcessingMode>(mode, false);
            return result;
        case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
            result = new FlaggedValue<ProcessingMode>(mode, true);
            return result;
        case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
        default:
            errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678515520), mode.GetKeyword(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
            return null;
        }
    }
    /// <summary>
    /// Parses the font weight value.
    /// </summary>
    /// <param name="stream">The token stream.</param>
    /// <param name="errors">The errors to write to.</param>
    /// <returns>The parsed value, or null if the value is invalid.</returns>
    internal static FlaggedValue<FontWeightStyle> ParseWeightValue(CssTokenStream stream, RuleCollection errors) {
        ComponentValueItem item;
        FlaggedValue<FontWeightStyle> result;
        string name;
        System.StringComparison comparison;
        FontWeightStyle weight;
        // Font weight accepts either an identifier or a plain number. The shared prefix below is
        // identical to the keyword parsers.
        int skipped = stream.ConsumeWhitespace();
        if (stream.IsAtEnd()) {
            errors.Add(new FileLocation(stream.Current().GetTarget(), string.Format(StringTable.Lookup(678515226), skipped)));
            return null;
        }
        item = stream.Read();
        if (item.GetValueType() == ComponentValueType.PreservedToken && item.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken) {
            stream.Rewind(1);
            errors.Add(new FileLocation(item.GetTarget(), StringTable.Lookup(678515124)));
            return null;
        }
        if (item.GetValueType() != ComponentValueType.PreservedToken) {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678515147), PositionExtensions.GetDescription(item.GetValueType()), item.ToString())));
            return null;
        }
        FontWeightStyle keyword;
        GalnoRas.HtmlCss.Css.Parsing.Stopper keywordStopper, valueStopper;
        // Identifier branch: FontWeightStyle.TryParse first, then the five level keywords, each
        // followed by the same trailing stopper check.
        if (item.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken) {
            name = ((IdentifierNode)item.GetPreservedToken()).GetName();
            if (!FontWeightStyle.TryParse(name, out keyword)) {
                comparison = System.StringComparison.OrdinalIgnoreCase;
                if (string.Equals(StringTable.Lookup(678468093), name, comparison)) {
                    result = FlaggedValue<FontWeightStyle>.Level1;
                } else if (string.Equals(StringTable.Lookup(678468047), name, comparison)) {
                    result = FlaggedValue<FontWeightStyle>.Level2;
                } else if (string.Equals(StringTable.Lookup(678468057), name, comparison)) {
                    result = FlaggedValue<FontWeightStyle>.Level3;
                } else if (string.Equals(StringTable.Lookup(678468052), name, comparison)) {
                    result = FlaggedValue<FontWeightStyle>.Level4;
                } else if (string.Equals(StringTable.Lookup(678467897), name, comparison)) {
                    result = FlaggedValue<FontWeightStyle>.Level5;
                } else {
                    errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678515022), name)));
                    return null;
                }
                // The trailing check for a level keyword reports result.GetLevel() in its error so
                // the message names which level was rejected.
                stream.ConsumeWhitespace();
                keywordStopper = stream.PeekStopper();
                switch (keywordStopper) {
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
                    return result;
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
                    result.SetImportant(true);
                    return result;
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
                default:
                    errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678514902), result.GetLevel().ToString(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                    return null;
                }
            }
            // A recognised weight keyword returns with the flag set from the stopper. Extra
            // content after it is reported with keyword.GetKeyword().
            stream.ConsumeWhitespace();
            valueStopper = stream.PeekStopper();
            switch (valueStopper) {
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
                result = new FlaggedValue<FontWeightStyle>(keyword, false);
                return result;
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
                result = new FlaggedValue<FontWeightStyle>(keyword, true);
                return result;
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678516717), keyword.GetKeyword(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
            }
        }
        GalnoRas.HtmlCss.Css.Parsing.Stopper numberStopper;
        // Number branch: the token must be a NumberToken. Dimension, percentage and other token
        // types skip this branch and fall through to the final error.
        if (item.GetPreservedToken().GetTokenType() == CssTokenType.NumberToken) {
            NumericValue2 number = ((NumberToken)item.GetPreservedToken()).GetNumber();
            // Any explicit sign is rejected, plus as well as minus, so "+400" fails even though it
            // is positive. Only an unsigned number continues.
            if (number.GetSign() == NumericValue2.SignMode.Plus || number.GetSign() == NumericValue2.SignMode.Minus) {
                errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678516384), number.ToString(), number.GetSign().ToString())));
                return null;
            }
            // Numbers of Real kind are refused, so only integer-kind numbers reach the range
            // check.
            if (number.GetKind() == NumericValue2.NumericKind.Real) {
                errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678516237), number.ToString())));
                return null;
            }
            // The accepted range is 1 to 1000 inclusive. For example 1 and 1000 pass, while 0 and
            // 1001 are reported with the number's text.
            if (number.GetValue() < 1 || number.GetValue() > 1000) {
                errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678516115), number.ToString())));
                return null;
            }
            // The range check above keeps the value within ushort, so the cast cannot wrap. A
            // token of 700 reaches FromWeight as 700.
            weight = FontWeightStyle.FromWeight((ushort)number.GetValue());
            stream.ConsumeWhitespace();
            numberStopper = stream.PeekStopper();
            // After the number, the same stopper rule applies: end or semicolon gives an unflagged
            // weight, the important marker a flagged one, anything else an error.
            switch (numberStopper) {
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
                return new FlaggedValue<FontWeightStyle>(weight, false);
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
                return new FlaggedValue<FontWeightStyle>(weight, true);
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678516065), weight.GetKeyword(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
            }
        }
        // Any preserved token that is neither an identifier nor a number ends here, with its token
        // type and text in the message.
        errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678515767), item.GetPreservedToken().GetTokenType(), item.GetPreservedToken().ToString())));
        return null;
    }
    /// <summary>
    /// Parses the font size value.
    /// </summary>
    /// <param name="stream">The token stream.</param>
    /// <param name="errors">The errors to write to.</param>
    /// <returns>The parsed value, or null if the value is invalid.</returns>
    internal static FlaggedValue<LengthValue2> ParseLengthValue(CssTokenStream stream, RuleCollection errors) {
        // Parses a length-like value: an identifier keyword, a dimension, or a percentage. A bare
        // number is refused with its own message.
        ComponentValueItem item;
        FlaggedValue<LengthValue2> result;
        string name;
        NamedDimensionToken dimension;
        System.StringComparison comparison;
        PercentageTokenNode percentage;
        int skipped = stream.ConsumeWhitespace();
        if (stream.IsAtEnd()) {
            errors.Add(new FileLocation(stream.Current().GetTarget(), string.Format(StringTable.Lookup(678538115), skipped)));
            return null;
        }
        item = stream.Read();
        if (item.GetValueType() == ComponentValueType.PreservedToken && item.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken) {
            stream.Rewind(1);
            // Unlike the other parsers, this semicolon message is formatted with the skipped
            // whitespace count as well.
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678538047), skipped)));
            return null;
        }
        if (item.GetValueType() != ComponentValueType.PreservedToken) {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678537915), PositionExtensions.GetDescription(item.GetValueType()), item.ToString())));
            return null;
        }
        NumericValue2 number;
        CssLength2.Unit unit;
        LengthValue2 dimensionValue, percentageValue, keyword;
        GalnoRas.HtmlCss.Css.Parsing.Stopper keywordStopper, valueStopper;
        // Identifier branch: LengthValue2.TryParse first, then the five shared level keywords with
        // the usual trailing stopper check.
        if (item.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken) {
            name = ((IdentifierNode)item.GetPreservedToken()).GetName();
            if (!LengthValue2.TryParse(name, out keyword)) {
                comparison = System.StringComparison.OrdinalIgnoreCase;
                if (string.Equals(StringTable.Lookup(678468093), name, comparison)) {
                    result = FlaggedValue<LengthValue2>.Level1;
                } else if (string.Equals(StringTable.Lookup(678468047), name, comparison)) {
                    result = FlaggedValue<LengthValue2>.Level2;
                } else if (string.Equals(StringTable.Lookup(678468057), name, comparison)) {
                    result = FlaggedValue<LengthValue2>.Level3;
                } else if (string.Equals(StringTable.Lookup(678468052), name, comparison)) {
                    result = FlaggedValue<LengthValue2>.Level4;
                } else if (string.Equals(StringTable.Lookup(678467897), name, comparison)) {
                    result = FlaggedValue<LengthValue2>.Level5;
                } else {
                    errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678537784), name)));
                    return null;
                }
                stream.ConsumeWhitespace();
                keywordStopper = stream.PeekStopper();
                switch (keywordStopper) {
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
                    return result;
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
                    result.SetImportant(true);
                    return result;
                case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
                default:
                    errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678537602), result.GetLevel().ToString(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                    return null;
                }
            }
            // A recognised length keyword is accepted only when followed by end of input, a
            // semicolon or the important marker.
            stream.ConsumeWhitespace();
            valueStopper = stream.PeekStopper();
            switch (valueStopper) {
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
                result = new FlaggedValue<LengthValue2>(keyword, false);
                return result;
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
                result = new FlaggedValue<LengthValue2>(keyword, true);
                return result;
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678537563), keyword.GetKeyword(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
            }
        }
        GalnoRas.HtmlCss.Css.Parsing.Stopper dimensionStopper;
        // Dimension branch: the token's number and unit name are taken from the
        // NamedDimensionToken.
        if (item.GetPreservedToken().GetTokenType() == CssTokenType.DimensionToken) {
            dimension = (NamedDimensionToken)item.GetPreservedToken();
            number = dimension.GetNumber();
            // A dimension with a minus sign is rejected whatever its magnitude. A plus sign or no
            // sign is allowed here, unlike the font weight check.
            if (number.GetSign() == NumericValue2.SignMode.Minus) {
                errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678537240), dimension.ToString())));
                return null;
            }
            // ParseUnit maps the dimension's name to a unit. Unit.None means the name was not
            // recognised, and the error shows both the whole token and that name.
            unit = CssLength2.ParseUnit(dimension.GetDimensionName());
            if (unit == CssLength2.Unit.None) {
                errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678539057), dimension.ToString(), dimension.GetDimensionName())));
                return null;
            }
            // For a token such as 12 followed by a unit name, CssLength2.Create receives the
            // number 12 and the unit ParseUnit returned, and FromUnit wraps that length as a
            // LengthValue2.
            dimensionValue = LengthValue2.FromUnit(CssLength2.Create(dimension.GetNumber(), unit));
            stream.ConsumeWhitespace();
            dimensionStopper = stream.PeekStopper();
            // The trailing stopper decides the important flag, and extra tokens are reported using
            // the value's GetKeyword text.
            switch (dimensionStopper) {
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
                return new FlaggedValue<LengthValue2>(dimensionValue, false);
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
                return new FlaggedValue<LengthValue2>(dimensionValue, true);
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678538936), dimensionValue.GetKeyword(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
            }
        }
        // Percentage branch: the value is always stored with the Percent unit.
        if (item.GetPreservedToken().GetTokenType() == CssTokenType.PercentageToken) {
            percentage = (PercentageTokenNode)item.GetPreservedToken();
            number = percentage.GetNumber();
            // A negative percentage is allowed only when it is zero. A minus-signed zero
            // percentage passes, while a minus-signed five percent is rejected.
            if (number.GetSign() == NumericValue2.SignMode.Minus) {
                number = percentage.GetNumber();
                if (!number.IsZero()) {
                    errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678538865), percentage.ToString())));
                    return null;
                }
            }
            // The original signed number is kept, so a minus-signed zero is stored as given.
            percentageValue = LengthValue2.FromUnit(CssLength2.Create(percentage.GetNumber(), CssLength2.Unit.Percent));
            stream.ConsumeWhitespace();
            // The same three-way stopper rule as the other branches settles the important flag or
            // reports the trailing item.
            switch (stream.PeekStopper()) {
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Semicolon:
                return new FlaggedValue<LengthValue2>(percentageValue, false);
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.Important:
                return new FlaggedValue<LengthValue2>(percentageValue, true);
            case GalnoRas.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678538601), percentageValue.GetKeyword(), stream.PeekNext().GetValueType(), stream.PeekNext().ToString())));
                return null;
            }
        }
        // A plain number without a unit is not a length here. It gets a dedicated message instead
        // of the generic token-type error.
        if (item.GetPreservedToken().GetTokenType() == CssTokenType.NumberToken) {
            errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678538278), item.GetPreservedToken().ToString())));
            return null;
        }
        // Any other preserved token type, for example a string or hash token, is reported by type
        // and text, and null is returned.
        errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678536069), item.GetPreservedToken().GetTokenType(), item.GetPreservedToken().ToString())));
        return null;
    }
}
