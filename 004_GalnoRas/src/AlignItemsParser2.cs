/*
 * Parses the value of an 'align-items' declaration from a token reader into a
 * CssPropertyValue<AlignSelf>, adding a ParseError to the supplied collection and returning null
 * whenever the value is rejected. ParseAlignItems reads the first identifier and either matches it
 * as a complete value (the Status text of Normal, Stretch or plain baseline, a CSS-wide keyword or
 * a self-position) or treats 'first'/'last' and 'safe'/'unsafe' as prefixes that need a second
 * identifier. Each accepted path ends in ValidateTail, which checks what follows the value and
 * rebuilds the result with a flag that depends on that stopper. ParseSelfPosition turns a word
 * into a SelfPosition and is shared by the bare and the prefixed self-position paths.
 */
using GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

/// <summary>
/// Represents a parser of the 'align-items' CSS declaration.
/// </summary>
internal static class AlignItemsParser2
{
    /// <summary>
    /// Resolves an 'align-items' CSS declaration's value.
    /// </summary>
    internal static CssPropertyValue<AlignSelf> ParseAlignItems(CssTokenReader reader, ItemCollection3 errors)
    {
        // Leading whitespace is skipped first, so a value made only of spaces is caught by the
        // end-of-input check below rather than read as a token.
        reader.ConsumeWhitespace();
        if (reader.IsAtEnd())
        {
            // No token exists to point at here, so the error takes the reader's own range.
            errors.Add(new ParseError(reader.Range(), "Value of 'align-items' declaration is truncated "
            + "and contains nothing"));
            return null;
        }

        var value = reader.ReadNext();
        if (value.ReadContentType() == ComponentValueType.PreservedToken)
        {
            // A semicolon as the first token means the declaration has no value at all; the reader
            // is advanced by Skip(1) before null is returned.
            if (value.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
            {
                reader.Skip(1);
                errors.Add(new ParseError(value.Range(),
                "Value of 'align-items' declaration is completely empty"));
                return null;
            }
        }

        // Functions, blocks and any other non-preserved component values are rejected here, and
        // the message shows the content type's description and its text.
        if (value.ReadContentType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new ParseError(value.Range(), string.Format(
            "Only Preserved tokens are expecting in the value of 'align-items' declaration, while actually "
            + "is entity '{0}' with value '{1}'", EnumExtensions.GetDescription(value.ReadContentType()), value.ToString())));
            return null;
        }

        // Only identifiers can be keywords, so a number, string or other preserved token fails at
        // this point.
        if (value.GetPreservedToken().Shape() != CssTokenType.IdentToken)
        {
            errors.Add(new ParseError(value.Range(),
            string.Format("Only Ident token is expecting in the value of 'align-items' declaration, while actually "
            + "is '{0}' token with value '{1}'", value.GetPreservedToken().Shape(),
            value.GetPreservedToken().ToString())));
            return null;
        }

        // The cast relies on the IdentToken check just above.
        var keyword = ((IdentifierToken2)value.GetPreservedToken()).GetName();
        CssPropertyValue<AlignSelf> valid = null;
        // Every keyword comparison in this method ignores case ordinally, so 'CENTER' and 'center'
        // match the same branch regardless of culture.
        var valueComparisonType = System.StringComparison.OrdinalIgnoreCase;
        // A word equal to the Status text of AlignSelf.Auto is refused outright with the same
        // message as an unknown word, before any other match is tried.
        if (string.Equals(AlignSelf.Auto.Status(), keyword, valueComparisonType))
        {
            errors.Add(new ParseError(value.Range(), string.Format("Value '{0}' of 1st Ident token is "
            + "invalid", keyword)));
            return null;
        }
        else
        {
            if (string.Equals(AlignSelf.Normal.Status(), keyword, valueComparisonType))
            {
                valid = new CssPropertyValue<AlignSelf>(AlignSelf.Normal,
                false);
            }
            else
            {
                if (string.Equals(AlignSelf.Stretch.Status(), keyword, valueComparisonType))
                {
                    valid = new CssPropertyValue<AlignSelf>(AlignSelf.Stretch,
                    false);
                }
                else
                {
                    // The CSS-wide keywords are matched by literal text and stored as
                    // CssCommonValue members instead of AlignSelf values; ValidateTail later
                    // chooses between GlobalKeyword and GetValue through IsStable.
                    if (string.Equals("inherit", keyword, valueComparisonType))
                    {
                        valid = new CssPropertyValue<AlignSelf>(CssCommonValue.Inherit,
                        false);
                    }
                    else
                    {
                        if (string.Equals("initial", keyword, valueComparisonType))
                        {
                            valid = new CssPropertyValue<AlignSelf>(CssCommonValue.Initial,
                            false);
                        }
                        else
                        {
                            if (string.Equals("revert", keyword, valueComparisonType))
                            {
                                valid = new CssPropertyValue<AlignSelf>(CssCommonValue.Revert,
                                false);
                            }
                            else
                            {
                                if (string.Equals("revert-layer", keyword, valueComparisonType))
                                {
                                    valid = new CssPropertyValue<AlignSelf>(CssCommonValue.RevertLayer,
                                    false);
                                }
                                else
                                {
                                    if (string.Equals("unset", keyword, valueComparisonType))
                                    {
                                        valid = new CssPropertyValue<AlignSelf>(CssCommonValue.Unset,
                                        false);
                                    }
                                    else
                                    {
                                        // A lone baseline word becomes the plain Baseline
                                        // position; 'first' and 'last' forms are handled only
                                        // after this chain.
                                        if (string.Equals(AlignSelf.FromBaselinePosition(BaselinePosition.Baseline).Status(),
                                        keyword, valueComparisonType))
                                        {
                                            valid = new CssPropertyValue<AlignSelf>(AlignSelf.FromBaselinePosition(BaselinePosition.Baseline),
                                            false);
                                        }
                                        else
                                        {
                                            // Last single-word fallback: a self-position word is
                                            // wrapped with OverflowPosition.None, e.g. the Center
                                            // word gives FromOverflowAndSelf(None, Center); no
                                            // match leaves valid null so the prefix checks below
                                            // run.
                                            var alignment = ParseSelfPosition(keyword);
                                            if (alignment != null)
                                            {
                                                valid = new CssPropertyValue<AlignSelf>(AlignSelf.FromOverflowAndSelf(OverflowPosition.None,
                                                alignment.Value), false);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Every single-keyword match still has to pass the tail check, so a value with an extra
        // token after a valid keyword is rejected there.
        if (valid != null)
        {
            return ValidateTail(reader, keyword, valid, errors);
        }

        // 'first' and 'last' count only when followed by the baseline word; for example 'last
        // baseline' ends as LastBaseline, while 'last' alone or 'last center' produces an error.
        if (string.Equals("first", keyword, valueComparisonType) || string.Equals("last", keyword, valueComparisonType))
        {
            // Whitespace between the two words is skipped; running out of tokens right after the
            // prefix is reported with the prefix named in the message.
            reader.ConsumeWhitespace();
            if (reader.IsAtEnd())
            {
                errors.Add(new ParseError(reader.Range(), string.Format(
                "After valid keyword '{0}' there is expecting a Preserved token with 'baseline' value, "
                + "but actually declaration is truncated right after this keyword", keyword)));

                return null;
            }

            var tail = reader.ReadNext();
            if (tail.ReadContentType() != ComponentValueType.PreservedToken)
            {
                errors.Add(new ParseError(tail.Range(), string.Format(
                "After valid keyword '{0}' there is expecting a Preserved token with 'baseline' value, "
                + "but actually is entity '{1}' with value '{2}'", keyword, EnumExtensions.GetDescription(tail.ReadContentType()), tail.ToString())));

                return null;
            }

            // A semicolon straight after the prefix means the second word is missing; the reader
            // is advanced by one before returning null.
            if (tail.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
            {
                errors.Add(new ParseError(tail.Range(), string.Format(
                "After valid keyword '{0}' there is expecting an Ident token with 'baseline' value, but actually "
                + "is Semicolon token", keyword)));

                reader.Skip(1);
                return null;
            }

            if (tail.GetPreservedToken().Shape() != CssTokenType.IdentToken)
            {
                errors.Add(new ParseError(tail.Range(), string.Format(
                "After valid keyword '{0}' there is expecting an Ident token with 'baseline' value, but actually"
                + " is token of type '{1}' with value '{2}'", keyword, tail.GetPreservedToken().Shape(),
                tail.GetPreservedToken().ToString())));

                return null;
            }

            // The second identifier's name, not the prefix, is what ValidateTail receives, so any
            // tail error names the baseline word.
            var startPosition = ((IdentifierToken2)tail.GetPreservedToken()).GetName();
            if (!string.Equals(AlignSelf.FromBaselinePosition(BaselinePosition.Baseline).Status(), startPosition, valueComparisonType))
            {
                errors.Add(new ParseError(tail.Range(), string.Format(
                "After valid keyword '{0}' there is expecting an Ident token with 'baseline' value, but actually "
                + "is Ident token with value '{1}'", keyword, startPosition)));

                return null;
            }

            // The prefix decides the position: 'first' gives FirstBaseline and anything else
            // reaching this point ('last') gives LastBaseline.
            if (string.Equals("first", keyword, valueComparisonType))
            {
                valid = new CssPropertyValue<AlignSelf>(AlignSelf.FromBaselinePosition(BaselinePosition.FirstBaseline), false);
            }
            else
            {
                valid = new CssPropertyValue<AlignSelf>(AlignSelf.FromBaselinePosition(BaselinePosition.LastBaseline), false);
            }

            return ValidateTail(reader, startPosition, valid, errors);
        }

        // 'safe' and 'unsafe' must be followed by a self-position word; the checks below mirror
        // the baseline branch but accept any word ParseSelfPosition recognises.
        if (string.Equals("safe", keyword, valueComparisonType) || string.Equals("unsafe", keyword, valueComparisonType))
        {
            reader.ConsumeWhitespace();
            if (reader.IsAtEnd())
            {
                errors.Add(new ParseError(reader.Range(), string.Format(
                "After valid keyword '{0}' there is expecting a Preserved token with one of self-position value, "
                + "but actually declaration is truncated right after this keyword", keyword)));

                return null;
            }

            var tail = reader.ReadNext();
            if (tail.ReadContentType() != ComponentValueType.PreservedToken)
            {
                errors.Add(new ParseError(tail.Range(), string.Format(
                "After valid keyword '{0}' there is expecting a Preserved token with one of self-position value, "
                + "but actually is entity '{1}' with value '{2}'", keyword, tail.ReadContentType(), tail.ToString())));

                return null;
            }

            if (tail.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
            {
                errors.Add(new ParseError(tail.Range(), string.Format(
                "After valid keyword '{0}' there is expecting an Ident token with one of self-position value, "
                + "but actually is Semicolon token", keyword)));

                reader.Skip(1);
                return null;
            }

            if (tail.GetPreservedToken().Shape() != CssTokenType.IdentToken)
            {
                errors.Add(new ParseError(tail.Range(), string.Format(
                "After valid keyword '{0}' there is expecting an Ident token with one of self-position value, "
                + "but actually is token of type '{1}' with value '{2}'", keyword, tail.GetPreservedToken().Shape(),
                tail.GetPreservedToken().ToString())));

                return null;
            }

            string position = ((IdentifierToken2)tail.GetPreservedToken()).GetName();
            // Only a word matching one of the seven self-position texts passes; anything else,
            // including the baseline word, is reported against the second token.
            var alignment = ParseSelfPosition(position);
            if (alignment == null)
            {
                errors.Add(new ParseError(tail.GetPreservedToken().Range(), string.Format(
                "After valid keyword '{0}' there is expecting an Ident token with one of self-position value, "
                + "but actually is Ident token with value '{1}'", keyword, position)));

                return null;
            }

            // The prefix becomes the overflow part, e.g. 'safe' followed by the Center word gives
            // FromOverflowAndSelf(Safe, Center), and 'unsafe' gives the Unsafe variant.
            if (string.Equals("safe", keyword, valueComparisonType))
            {
                valid = new CssPropertyValue<AlignSelf>(AlignSelf.FromOverflowAndSelf(OverflowPosition.Safe, alignment.Value), false);
            }
            else
            {
                valid = new CssPropertyValue<AlignSelf>(AlignSelf.FromOverflowAndSelf(OverflowPosition.Unsafe, alignment.Value), false);
            }

            return ValidateTail(reader, position, valid, errors);
        }

        // Reached only when the first word matched no complete value and is not one of the four
        // prefixes.
        errors.Add(new ParseError(value.Range(), string.Format("Value '{0}' of 1st Ident token is "
        + "invalid", keyword)));
        return null;
    }

    /// <summary>
    /// Validates a rest of an 'align-items' CSS declaration's value.
    /// </summary>
    private static CssPropertyValue<AlignSelf> ValidateTail(CssTokenReader reader, string keyword, CssPropertyValue<AlignSelf> valid,
    ItemCollection3 errors)
    {
        // Every caller passes a value already built, so null here is a misuse and throws.
        if (valid == null)
        {
            throw new System.ArgumentNullException("valid");
        }

        // Skipping whitespace first lets trailing spaces before a semicolon, an important marker
        // or the end be ignored instead of counting as an extra token.
        reader.ConsumeWhitespace();
        var chained = reader.PeekStopper();
        switch (chained)
        {
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Eof:
            {
                // At end of input the second constructor argument is false; the passed-in value is
                // never returned itself, a new one is built in every accepted case.
                var stoppedBy = false;
                if (valid.IsStable())
                {
                    // For a stable value the CSS-wide keyword is carried over through
                    // GlobalKeyword; otherwise the AlignSelf from GetValue is used.
                    return new CssPropertyValue<AlignSelf>(valid.GlobalKeyword(), stoppedBy);
                }

                return new CssPropertyValue<AlignSelf>(valid.GetValue(), stoppedBy);
            }

            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Semicolon:
            {
                var stoppedBy = false;
                if (valid.IsStable())
                {
                    return new CssPropertyValue<AlignSelf>(valid.GlobalKeyword(), stoppedBy);
                }

                return new CssPropertyValue<AlignSelf>(valid.GetValue(), stoppedBy);
            }

            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Important:
            {
                // The important stopper is the only case that passes true as the second
                // constructor argument.
                var stoppedBy = true;
                if (valid.IsStable())
                {
                    return new CssPropertyValue<AlignSelf>(valid.GlobalKeyword(), stoppedBy);
                }

                return new CssPropertyValue<AlignSelf>(valid.GetValue(), stoppedBy);
            }
        }

        // Any other stopper means an unexpected token follows the value; PeekAt(1) supplies its
        // range, content type and text for the message, and null is returned.
        var nextToken = reader.PeekAt(1);
        errors.Add(new ParseError(nextToken.Range(), string.Format("During checking the tail of "
        + "valid 'align-items' CSS declaration with value '{0}', after valid keyword '{1}' a Preserved Semicolon "
        + "token or EOF is expecting, while actually is entity '{2}' with value '{3}'",
        valid.Revision(), keyword, nextToken.ReadContentType(), nextToken.ToString())));

        return null;
    }

    /// <summary>
    /// Converts a text representation of a CSS 'self-position' value to the appropriate enum value.
    /// </summary>
    private static SelfPosition? ParseSelfPosition(string text)
    {
        // Seven self-positions are tried in a fixed order and the first match wins; null means the
        // word is none of them.
        var sc = System.StringComparison.OrdinalIgnoreCase;
        SelfPosition? rv;
        rv = null;
        // Each candidate's text comes from the Status of an AlignSelf built with
        // OverflowPosition.None, so the accepted words follow whatever Status renders for those
        // values.
        if (string.Equals(AlignSelf.FromOverflowAndSelf(OverflowPosition.None, SelfPosition.Center).Status(), text, sc))
        {
            rv = SelfPosition.Center;
        }
        else if (string.Equals(AlignSelf.FromOverflowAndSelf(OverflowPosition.None, SelfPosition.Start).Status(), text, sc))
        {
            rv = SelfPosition.Start;
        }
        else if (string.Equals(AlignSelf.FromOverflowAndSelf(OverflowPosition.None, SelfPosition.End).Status(), text, sc))
        {
            rv = SelfPosition.End;
        }
        else if (string.Equals(AlignSelf.FromOverflowAndSelf(OverflowPosition.None, SelfPosition.SelfStart).Status(), text, sc))
        {
            rv = SelfPosition.SelfStart;
        }
        else if (string.Equals(AlignSelf.FromOverflowAndSelf(OverflowPosition.None, SelfPosition.SelfEnd).Status(), text, sc))
        {
            rv = SelfPosition.SelfEnd;
        }
        else if (string.Equals(AlignSelf.FromOverflowAndSelf(OverflowPosition.None, SelfPosition.FlexStart).Status(), text, sc))
        {
            rv = SelfPosition.FlexStart;
        }
        else if (string.Equals(AlignSelf.FromOverflowAndSelf(OverflowPosition.None, SelfPosition.FlexEnd).Status(), text, sc))
        {
            rv = SelfPosition.FlexEnd;
        }

        return rv;
    }
}
