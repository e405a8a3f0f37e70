/*
 * Parses the value of a CSS font-family declaration from a component-value stream into a
 * FontFamily5. ParseDeclarations first checks for an empty declaration and for the CSS-wide
 * keywords inherit, initial and unset. Otherwise it calls ParseFamily once per comma-separated
 * entry. ParseFamily collects one entry from identifiers, quoted strings or an escaped
 * &quot;…&quot; sequence, which ParseQuotedName and ConsumeQuotEntity handle. It returns true at a
 * comma, false at a semicolon, and null on an error or end of input. All methods share and advance
 * the parser's position, and errors inside the escape go to ErrorReporter3.Default.
 */
using System;

internal static class FontFamilyParser2 {
    internal static FontFamily5 ParseDeclarations(CssValueParser3 parser) {
        parser.CountWhitespace();
        var first = parser.Next();
        if (first == null) {
            return null;
        }

        if (first.GetContentType() != ComponentValue2.ContentType2.PreservedToken) {
            return null;
        }

        var token = first.GetToken();
        // For an empty declaration, Rewind(1) puts the semicolon back so the caller still sees
        // where the declaration ends.
        if (token.ValueKind() == CssTokenKind.SemicolonToken) {
            parser.Rewind(1);
            return null;
        }

        if (token.ValueKind() == CssTokenKind.IdentToken) {
            parser.Rewind(1);
            var value = CssStylesheetParser.ParseSimpleValue(parser);
            if (value != null && value.IsKeyword()) {
                if (value.GetKind() == CssValue5.ContentKind.Inherit) {
                    // Before returning a keyword value, TryConsumeToken is asked for the semicolon
                    // that closes the declaration.
                    parser.TryConsumeToken(CssTokenKind.SemicolonToken, true);
                    return FontFamily5.Inherit;
                }

                if (value.GetKind() == CssValue5.ContentKind.Initial) {
                    parser.TryConsumeToken(CssTokenKind.SemicolonToken, true);
                    return FontFamily5.Initial;
                }

                if (value.GetKind() == CssValue5.ContentKind.Unset) {
                    parser.TryConsumeToken(CssTokenKind.SemicolonToken, true);
                    return FontFamily5.Unset;
                }
            }
        }

        // Steps back one component so that ParseFamily reads the first token again. For a string
        // first token this undoes the Next call above; for an identifier that is not a CSS-wide
        // keyword, it steps back from where ParseSimpleValue left the parser.
        parser.Rewind(1);
        var fontFamily = new FontFamily5();
        bool? hasMore;
        // Loops while ParseFamily reports a comma. For "Arial, , serif;" the first call adds
        // Arial, the second adds nothing, and the third handles serif and returns false at the
        // semicolon. Without that semicolon, the third call reaches end of input and returns null,
        // so serif is dropped while Arial stays.
        do {
            hasMore = ParseFamily(parser, fontFamily, ErrorReporter3.Default);
        } while (hasMore.HasValue && hasMore.Value);

        // Returns null rather than an empty FontFamily5 when no entry was added, for example a
        // value made only of commas or one that fails on its first entry.
        if (fontFamily.IsEmpty()) {
            return null;
        }

        return fontFamily;
    }

    private static bool? ParseFamily(CssValueParser3 parser, FontFamily5 fontFamily, ErrorReporter3 reporter) {
        var builder = StringBuilderPool.Acquire();
        var hasString = false;
        var hasIdent = false;
        parser.CountWhitespace();
        bool? result = null;
        while (true) {
            var value = parser.Next();
            if (value == null) {
                result = null;
                break;
            }

            if (value.GetContentType() != ComponentValue2.ContentType2.PreservedToken) {
                result = null;
                break;
            }

            var token = value.GetToken();
            if (token.ValueKind() == CssTokenKind.SemicolonToken) {
                result = false;
                break;
            }

            if (token.ValueKind() == CssTokenKind.CommaToken) {
                result = true;
                break;
            }

            if (token.ValueKind() == CssTokenKind.WhitespaceToken) {
                continue;
            }

            if (token.ValueKind() == CssTokenKind.IdentToken) {
                // Identifiers and quoted strings cannot be mixed in one entry, so both Times
                // "Roman" and "Times" Roman end the entry as errors.
                if (hasString) {
                    result = null;
                    break;
                }

                hasIdent = true;
                // Each identifier gets a leading space and whitespace tokens are skipped above. So
                // Times New Roman builds " Times New Roman", which the Trim below turns into the
                // name.
                builder.Append(" " + ((IdentifierToken)token).GetLabel());
                continue;
            }

            if (token.ValueKind() == CssTokenKind.StringToken) {
                if (hasIdent) {
                    result = null;
                    break;
                }

                hasString = true;
                // Strings are appended with no separator, so the adjacent strings "a" "b" become
                // "ab".
                builder.Append(((QuotedString)token).GetLabel());
                continue;
            }

            // Any other token, such as a number or a delimiter other than '&', ends the entry as
            // an error.
            if (token.ValueKind() != CssTokenKind.DelimToken || ((DelimiterOrigin)token).GetOriginChar() != '&') {
                result = null;
                break;
            }

            // An escaped &quot;…&quot; name sets neither flag, so it may be combined with strings
            // or identifiers.
            var quotedName = ParseQuotedName(parser, reporter);
            if (quotedName == null) {
                result = null;
                break;
            }

            builder.Append(quotedName);
        }

        if (result.HasValue) {
            var name = StringBuilderPool.GetStringAndRelease(builder).Trim();
            // An identifier-only entry is checked with FontFamilyKind.Parse first. A recognised
            // kind sets the generic family, and anything else is added as a name.
            if (hasIdent) {
                var kind = FontFamily5.FontFamilyKind.Parse(name);
                if (kind != FontFamily5.FontFamilyKind.GetUnknown()) {
                    fontFamily.SetGenericFamily(kind);
                } else {
                    fontFamily.AddName(name);
                }
            } else if (!string.IsNullOrWhiteSpace(name)) {
                fontFamily.AddName(name);
            }
        } else {
            // The builder is still released to the pool on the error path. Its text is discarded,
            // but names added by earlier calls remain in fontFamily.
            StringBuilderPool.GetStringAndRelease(builder);
            parser.TryConsumeToken(CssTokenKind.SemicolonToken, false);
        }

        return result;
    }

    /// <summary>
    /// Must be called just after the opening '&amp;' was read. After the opening &amp;quot; entity,
    /// it joins each following token's ToString text, with nothing in between, until the next
    /// '&amp;', which must begin the closing &amp;quot;. For example, &amp;quot;Arial&amp;quot;
    /// yields "Arial", while &amp;quot;&amp;quot; yields an empty name that ParseFamily does not
    /// add. Every failure is reported and returns null.
    /// </summary>
    private static string ParseQuotedName(CssValueParser3 parser, ErrorReporter3 reporter) {
        if (!ConsumeQuotEntity(parser, reporter)) {
            return null;
        }

        // Reaching the end right after the opening entity is reported as a truncated value.
        if (parser.IsAtEnd()) {
            reporter.Report(new ErrorDetails(parser.Previous()
                    .Source(),
                    string.Format("Value of a 'font-family' contains a '&quot;' sequence and should contain a family name, while actually is truncated")));
            return null;
        }

        var name = "";
        while (true) {
            var value = parser.Next();
            if (value == null) {
                reporter.Report(new ErrorDetails(parser.Previous()
                        .Source(),
                        string.Format("Value of a 'font-family' contains an opening '&quot;' sequence and is truncated after a '{0}' token, containing only a '{1}' unfinished string, while closing '&quot;' sequence is mandatory",
                            (object)parser.Previous().GetToken().ToString(), (object)name)));
                return null;
            }

            if (value.GetContentType() != ComponentValue2.ContentType2.PreservedToken) {
                reporter.Report(new ErrorDetails(value.Source(),
                    string.Format("Value of a 'font-family' contains an opening '&quot;' sequence and its inner content must be composed from Preverved tokens, while a Component value with type '{0}' and value '{1}' has occured after '{2}' unfinished family name",
                        (object)value.GetContentType().ToString(), (object)value.ToString(), (object)name)));
                return null;
            }

            // Quoted strings, including bad ones, are refused inside the escaped name; url tokens
            // are refused just below.
            if (value.GetToken().ValueKind() == CssTokenKind.StringToken || value.GetToken().ValueKind() == CssTokenKind.BadStringToken) {
                reporter.Report(new ErrorDetails(value.Source(),
                    string.Format("When value of a 'font-family' contains an opening '&quot;' sequence, its inner content must not contain an enquoted string (either with single or double quotes), while actually a '{0}' token with '{1}' value has occured after '{2}' unfinished family name",
                        (object)value.GetToken().ValueKind().ToString(), (object)value.GetToken().ToString(), (object)name)));
                return null;
            }

            if (value.GetToken().ValueKind() == CssTokenKind.UrlToken || value.GetToken().ValueKind() == CssTokenKind.BadUrlToken) {
                reporter.Report(new ErrorDetails(value.Source(),
                    string.Format("When value of a 'font-family' contains an opening '&quot;' sequence, its inner content must not contain an url() function (either valid or bad), while actually a '{0}' token with '{1}' value has occured after '{2}' unfinished family name",
                        (object)value.GetToken().ValueKind().ToString(), (object)value.GetToken().ToString(), (object)name)));
                return null;
            }

            // Any '&' closes the name. ConsumeQuotEntity then requires a complete &quot;, so
            // something like &amp; fails here.
            if (value.GetToken().ValueKind() == CssTokenKind.DelimToken && ((DelimiterOrigin)value.GetToken()).GetOriginChar() == '&') {
                if (!ConsumeQuotEntity(parser, reporter)) {
                    return null;
                }

                break;
            }

            name += value.GetToken().ToString();
        }

        return name;
    }

    /// <summary>
    /// Reads the identifier quot, compared case-insensitively so &amp;QUOT; also passes, and then
    /// the ';' after it. Consuming that ';' here stops ParseFamily from reading it as the end of
    /// the declaration. Each mismatch or early end is reported and returns false.
    /// </summary>
    private static bool ConsumeQuotEntity(CssValueParser3 parser, ErrorReporter3 reporter) {
        if (parser == null) {
            throw new ArgumentNullException("inputSource");
        }

        // This is a precondition, not an input check. The parser must not be at its end and the
        // previous component must be the '&' delimiter; otherwise ArgumentException is thrown
        // instead of a report.
        if (parser.IsAtEnd() || parser.Previous().GetContentType() != ComponentValue2.ContentType2.PreservedToken || parser.Previous().GetToken().ValueKind() != CssTokenKind.DelimToken || ((DelimiterOrigin)parser.Previous().GetToken()).GetOriginChar() != '&') {
            throw new ArgumentException(string.Format("Internal error — Delim token with '&' character is expecting, while actually is '{0}'", (object)parser.Previous()));
        }

        var quot = parser.Next();
        if (quot == null) {
            reporter.Report(new ErrorDetails(parser.Previous()
                    .Source(),
                    "Value of a 'font-family' is truncated after the '&' character, while '&quot;' is expecting"));
            return false;
        }

        if (quot.GetContentType() != ComponentValue2.ContentType2.PreservedToken) {
            reporter.Report(new ErrorDetails(quot.Source(),
                string.Format("Preserved token with a 'quot' value is expecting after the Delim token '&' in a value of 'font-family', while actually it is entity of type '{0}' and value '{1}'",
                    (object)quot.GetContentType().ToString(), (object)quot.ToString())));
            return false;
        }

        if (quot.GetToken().ValueKind() != CssTokenKind.IdentToken) {
            reporter.Report(new ErrorDetails(quot.Source(),
                string.Format("Preserved Ident token with a 'quot' value is expecting after the Delim token '&' in a value of 'font-family', while actually it is a token of type '{0}' and value '{1}'",
                    (object)quot.GetToken().ValueKind().ToString(), (object)quot.GetToken().ToString())));
            return false;
        }

        if (!string.Equals("quot", ((IdentifierToken)quot.GetToken()).GetLabel(), StringComparison.OrdinalIgnoreCase)) {
            reporter.Report(new ErrorDetails(quot.Source(),
                string.Format("Preserved Ident token with a 'quot' value is expecting after the Delim token '&' in a value of 'font-family', while actually Ident token has invalid value '{0}'",
                    (object)quot.GetToken().ToString())));
            return false;
        }

        var semicolon = parser.Next();
        if (semicolon == null) {
            reporter.Report(new ErrorDetails(parser.Previous().Source(), "Value of a 'font-family' is truncated after the '&quot' characters, while semicolon is expecting to finish the '&quot;' sequence"));
            return false;
        }

        if (semicolon.GetContentType() != ComponentValue2.ContentType2.PreservedToken) {
            reporter.Report(new ErrorDetails(quot.Source(),
                string.Format("Preserved Semicolon token ';' is expecting after the Ident token 'quot' in a value of 'font-family', while actually it is entity of type '{0}' and value '{1}'",
                    (object)semicolon.GetContentType().ToString(), (object)semicolon.ToString())));
            return false;
        }

        if (semicolon.GetToken().ValueKind() != CssTokenKind.SemicolonToken) {
            reporter.Report(new ErrorDetails(quot.Source(),
                string.Format("Preserved Semicolon token ';' is expecting after the Ident token 'quot' in a value of 'font-family', while actually it is a token of type '{0}' and value '{1}'",
                    (object)semicolon.GetToken().ValueKind().ToString(), (object)semicolon.GetToken().ToString())));
            return false;
        }

        return true;
    }
}
