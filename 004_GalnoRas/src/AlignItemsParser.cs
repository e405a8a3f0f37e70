/*
 * Parses the value of an align-items declaration from a token stream into a nullable AlignItems,
 * and returns null after reporting an error through errors.bdbv whenever the input does not fit.
 * ParseAlignItems reads one identifier and first tries the single-keyword forms, then the
 * two-keyword forms that start with first/last or safe/unsafe. ParseSelfPosition matches
 * self-position words for both the bare form and the safe/unsafe form. Every successful path ends
 * in ExpectEnd, which accepts only the end of input or a semicolon after the value. Keywords are
 * matched ordinally and case-insensitively against the text each candidate AlignItems value
 * returns from __n8b160fd812a032edac2bc60a.
 */
using System;

internal static class AlignItemsParser
{
    /// <summary>
    /// Expects the parser to sit at the start of the value. Returns the parsed value, or null after
    /// reporting one error; a semicolon that ends or empties the value is stepped back over with
    /// Rewind(1), so it is left for the caller.
    /// </summary>
    internal static Nullable<AlignItems> ParseAlignItems(CssValueParser3 parser, ErrorReporter3 errors)
    {
        parser.CountWhitespace();
        // Input that holds only whitespace ends here and is reported as truncated.
        if (parser.IsAtEnd())
        {
            errors.bdbv(new ErrorDetails(parser.Source(), "Value of 'align-items' declaration is truncated and contains nothing"));
            return null;
        }

        var token = parser.Next();
        // A semicolon straight away means the declaration has no value; Rewind(1) keeps the
        // semicolon from being swallowed along with the empty value.
        if (token.qzx() == 0)
        {
            if (token.qzu().ValueKind() == CssTokenKind.SemicolonToken)
            {
                parser.Rewind(1);
                errors.bdbv(new ErrorDetails(token.Source(), "Value of 'align-items' declaration is completely empty"));
                return null;
            }
        }
        // Any token with a non-zero qzx() is rejected, so the qzu() checks below only ever see
        // tokens whose qzx() is 0.
        if (token.qzx() != 0)
        {
            errors.bdbv(new ErrorDetails(token.Source(),
                string.Format("Only Preserved tokens are expecting in the value of 'align-items' declaration, while actually is entity '{0}' with value '{1}'",
                    token.qzx(), token.ToString())));
            return null;
        }

        if (token.qzu().ValueKind() != CssTokenKind.IdentToken)
        {
            errors.bdbv(new ErrorDetails(token.Source(),
                string.Format("Only Ident token is expecting in the value of 'align-items' declaration, while actually is '{0}' token with value '{1}'",
                    token.qzu().ValueKind(), token.qzu().ToString())));
            return null;
        }

        string keyword = ((IdentifierToken)token.qzu()).GetLabel();

        // Stays null unless one of the single-keyword entries below matches; the two-keyword
        // branches further down are reached only in that case.
        Nullable<AlignItems> result = null;

        // A keyword that differs from an entry's text only in letter case still matches that
        // entry.
        const StringComparison comparison = StringComparison.OrdinalIgnoreCase;

        // Single-keyword forms are tried in a fixed order and the first match wins; the baseline
        // entry built from HashAlgorithmKind.Baseline is also accepted here on its own.
        if (string.Equals(AlignItems.Normal.__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = AlignItems.Normal;
        }
        else if (string.Equals(AlignItems.Stretch.__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = AlignItems.Stretch;
        }
        else if (string.Equals(AlignItems.Inherit.__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = AlignItems.Inherit;
        }
        else if (string.Equals(AlignItems.Initial.__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = AlignItems.Initial;
        }
        else if (string.Equals(AlignItems.Unset.__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = AlignItems.Unset;
        }
        else if (string.Equals(AlignItems.FromBaselinePosition(HashAlgorithmKind.Baseline).__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = AlignItems.FromBaselinePosition(HashAlgorithmKind.Baseline);
        }
        else
        {
            // A bare self-position word is stored with DrawingMode.Default, the same overflow mode
            // ParseSelfPosition uses to get each entry's text.
            var selfPosition = ParseSelfPosition(keyword);
            if (selfPosition.HasValue)
            {
                result = AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, selfPosition.Value);
            }
        }

        // A single-keyword match still needs only whitespace, and then a semicolon or the end,
        // after it.
        if (result.HasValue)
        {
            return ExpectEnd(parser, keyword, result.Value, errors);
        }

        // Two-keyword baseline form: 'first' or 'last' must be followed by the baseline entry's
        // text. For example, 'last' followed by a matching identifier yields
        // FromBaselinePosition(HashAlgorithmKind.LastBaseline).
        if (string.Equals("first", keyword, comparison) || string.Equals("last", keyword, comparison))
        {
            parser.CountWhitespace();
            if (parser.IsAtEnd())
            {
                errors.bdbv(new ErrorDetails(parser.Source(),
                    string.Format("After valid keyword '{0}' there is expecting a Preserved token with 'baseline' value, but actually declaration is truncated right after this keyword",
                        keyword)));
                return null;
            }

            var next = parser.Next();
            if (next.qzx() != 0)
            {
                errors.bdbv(new ErrorDetails(next.Source(),
                    string.Format("After valid keyword '{0}' there is expecting a Preserved token with 'baseline' value, but actually is entity '{1}' with value '{2}'",
                        keyword, next.qzx(), next.ToString())));
                return null;
            }

            // As with the first token, a semicolon here is stepped back over so that it stays in
            // the stream.
            if (next.qzu().ValueKind() == CssTokenKind.SemicolonToken)
            {
                errors.bdbv(new ErrorDetails(next.Source(),
                    string.Format("After valid keyword '{0}' there is expecting an Ident token with 'baseline' value, but actually is Semicolon token",
                        keyword)));
                parser.Rewind(1);
                return null;
            }
            
            if (next.qzu().ValueKind() != CssTokenKind.IdentToken)
            {
                errors.bdbv(new ErrorDetails(next.Source(),
                    string.Format("After valid keyword '{0}' there is expecting an Ident token with 'baseline' value, but actually is token of type '{1}' with value '{2}'",
                        keyword, next.qzu().ValueKind(), next.qzu().ToString())));
                return null;
            }

            string nextKeyword = ((IdentifierToken)next.qzu()).GetLabel();

            if (!string.Equals(AlignItems.FromBaselinePosition(HashAlgorithmKind.Baseline).__n8b160fd812a032edac2bc60a(), nextKeyword, comparison))
            {
                errors.bdbv(new ErrorDetails(next.Source(),
                    string.Format("After valid keyword '{0}' there is expecting an Ident token with 'baseline' value, but actually is Ident token with value '{1}'",
                        keyword, nextKeyword)));
                return null;
            }

            // The keyword is already known to be 'first' or 'last', so anything other than 'first'
            // means 'last'.
            if (string.Equals("first", keyword, comparison))
            {
                result = AlignItems.FromBaselinePosition(HashAlgorithmKind.FirstBaseline);
            }
            else
            {
                result = AlignItems.FromBaselinePosition(HashAlgorithmKind.LastBaseline);
            }

            // nextKeyword is passed so that an error from ExpectEnd names the word just before the
            // stray token.
            return ExpectEnd(parser, nextKeyword, result.Value, errors);
        }

        // Overflow form: 'safe' or 'unsafe' followed by a self-position. For example, 'safe'
        // followed by an identifier matching the Center entry gives
        // FromOverflowAndSelfPosition(DrawingMode.Safe, ShapeKind6.Center).
        if (string.Equals("safe", keyword, comparison) || string.Equals("unsafe", keyword, comparison))
        {
            parser.CountWhitespace();
            if (parser.IsAtEnd())
            {
                errors.bdbv(new ErrorDetails(parser.Source(),
                    string.Format("After valid keyword '{0}' there is expecting a Preserved token with one of self-position value, but actually declaration is truncated right after this keyword",
                        keyword)));
                return null;
            }

            var next = parser.Next();
            if (next.qzx() != 0)
            {
                errors.bdbv(new ErrorDetails(next.Source(),
                    string.Format("After valid keyword '{0}' there is expecting a Preserved token with one of self-position value, but actually is entity '{1}' with value '{2}'",
                        keyword, next.qzx(), next.ToString())));
                return null;
            }

            if (next.qzu().ValueKind() == CssTokenKind.SemicolonToken)
            {
                errors.bdbv(new ErrorDetails(next.Source(),
                    string.Format("After valid keyword '{0}' there is expecting an Ident token with one of self-position value, but actually is Semicolon token",
                        keyword)));
                parser.Rewind(1);
                return null;
            }

            if (next.qzu().ValueKind() != CssTokenKind.IdentToken)
            {
                errors.bdbv(new ErrorDetails(next.Source(),
                    string.Format("After valid keyword '{0}' there is expecting an Ident token with one of self-position value, but actually is token of type '{1}' with value '{2}'",
                        keyword, next.qzu().ValueKind(), next.qzu().ToString())));
                return null;
            }

            string nextKeyword = ((IdentifierToken)next.qzu()).GetLabel();

            // Uses the same seven-word table as the bare self-position path, so both forms accept
            // the same positions.
            var selfPosition = ParseSelfPosition(nextKeyword);
            if (!selfPosition.HasValue)
            {
                errors.bdbv(new ErrorDetails(next.qzu().Source(),
                    string.Format("After valid keyword '{0}' there is expecting an Ident token with one of self-position value, but actually is Ident token with value '{1}'",
                        keyword, nextKeyword)));
                return null;
            }

            if (string.Equals("safe", keyword, comparison))
            {
                result = AlignItems.FromOverflowAndSelfPosition(DrawingMode.Safe, selfPosition.Value);
            }
            else
            {
                result = AlignItems.FromOverflowAndSelfPosition(DrawingMode.Unsafe, selfPosition.Value);
            }

            return ExpectEnd(parser, nextKeyword, result.Value, errors);
        }

        // Reached when the first identifier fits no single-keyword entry and none of the four
        // two-keyword starters.
        errors.bdbv(new ErrorDetails(token.Source(),
            string.Format("Value '{0}' of 1st Ident token is invalid", keyword)));
        return null;
    }

    /// <summary>
    /// Finishes a successful parse. After whitespace, the value is returned at the end of input, or
    /// at a semicolon with qzx() 0, which is rewound. Any other token, including one with a
    /// non-zero qzx(), turns the whole value into null. keyword is used only in the error text.
    /// </summary>
    private static Nullable<AlignItems> ExpectEnd(CssValueParser3 parser, string keyword, AlignItems value, ErrorReporter3 errors)
    {
        parser.CountWhitespace();
        if (parser.IsAtEnd())
        {
            return value;
        }

        var token = parser.Next();
        if (token.qzx() == 0)
        {
            if (token.qzu().ValueKind() == CssTokenKind.SemicolonToken)
            {
                parser.Rewind(1);
                return value;
            }
        }

        errors.bdbv(new ErrorDetails(token.Source(),
            string.Format("After valid keyword '{0}' a Preserved Semicolon token or EOF is expecting, while actually is entity '{1}' with value '{2}'",
                keyword, token.qzx(), token.ToString())));
        return null;
    }
    
    /// <summary>
    /// Maps a word to one of seven ShapeKind6 values by comparing it, case-insensitively and in a
    /// fixed order, with the text of the matching DrawingMode.Default AlignItems value. Returns
    /// null when nothing matches and reports no error, leaving that to the caller.
    /// </summary>
    private static Nullable<ShapeKind6> ParseSelfPosition(string keyword)
    {
        const StringComparison comparison = StringComparison.OrdinalIgnoreCase;

        Nullable<ShapeKind6> result = null;

        if (string.Equals(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.Center).__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = ShapeKind6.Center;
        }
        else if (string.Equals(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.Start).__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = ShapeKind6.Start;
        }
        else if (string.Equals(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.End).__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = ShapeKind6.End;
        }
        else if (string.Equals(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.SelfStart).__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = ShapeKind6.SelfStart;
        }
        else if (string.Equals(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.SelfEnd).__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = ShapeKind6.SelfEnd;
        }
        else if (string.Equals(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.FlexStart).__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = ShapeKind6.FlexStart;
        }
        else if (string.Equals(AlignItems.FromOverflowAndSelfPosition(DrawingMode.Default, ShapeKind6.FlexEnd).__n8b160fd812a032edac2bc60a(), keyword, comparison))
        {
            result = ShapeKind6.FlexEnd;
        }

        return result;
    }
}
