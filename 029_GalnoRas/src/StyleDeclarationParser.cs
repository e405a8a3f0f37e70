/*
 * Parses a comma-separated list of entries from a CSS token stream. Each entry is a validated
 * identifier, an identifier followed by a colon-introduced run of up to four separator names, or
 * such a run alone. ParseDeclarationBlock walks the entries, ParseSeparators collects the run
 * after a colon, and ParseSeparator turns one identifier into a ListSeparator. Input errors are
 * added with a location and make the whole result null, while stream states that the helpers rule
 * out raise exceptions instead.
 */
using System;
using System.Collections.Generic;
using GalnoRas.HtmlCss.Css.Parsing;

internal static class StyleDeclarationParser
{
    internal static PageRule.ValueCollection ParseDeclarationBlock(CssTokenStream stream, RuleCollection errors)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678552467));
        }
        if (errors == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678552552));
        }

        // Leading whitespace is skipped, and an empty stream gives null rather than an empty
        // collection.
        stream.ConsumeWhitespace();

        if (stream.IsAtEnd())
        {
            return null;
        }

        var result = new PageRule.ValueCollection();

        while (!stream.IsAtEnd())
        {
            ComponentValueItem token = stream.Read();

            if (token.GetValueType() != ComponentValueType.PreservedToken)
            {
                errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678552549), token.GetValueType().ToString(), token.ToString())));
                return null;
            }

            PageRule.CompoundValue value;

            if (token.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken)
            {
                string name = ((IdentifierNode)token.GetPreservedToken()).GetName();

                // A non-null result from ValidateIdentifier means the name is invalid.
                if (IdentifierRules.ValidateIdentifier(name, false) != null)
                {
                    errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678552393), name)));
                    return null;
                }

                // One table name is refused outright, using an ordinal, case-sensitive comparison.
                if (string.Equals(StringTable.Lookup(678474246), name, StringComparison.Ordinal))
                {
                    errors.Add(new FileLocation(token.GetTarget(), StringTable.Lookup(678552214)));
                    return null;
                }

                value = new PageRule.CompoundValue(name);
                // Whitespace between the name and a following comma or colon is skipped. A name
                // that is the last item becomes an entry with no separators.
                stream.ConsumeWhitespace();

                if (stream.IsAtEnd())
                {
                    result.Add(value);
                    break;
                }

                ComponentValueItem next = stream.Read();

                if (next.GetValueType() != ComponentValueType.PreservedToken)
                {
                    errors.Add(new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678552285), name, next.GetValueType().ToString(), next.ToString())));
                    return null;
                }

                // A comma ends a bare-name entry, and the whitespace after it is skipped so that
                // the next pass starts at the following entry.
                if (next.GetPreservedToken().GetTokenType() == CssTokenType.CommaToken)
                {
                    stream.ConsumeWhitespace();
                    result.Add(value);
                }
                else
                {
                    if (next.GetPreservedToken().GetTokenType() != CssTokenType.ColonToken)
                    {
                        errors.Add(new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678552011), name, next.GetPreservedToken().GetTokenType().ToString(), next.GetPreservedToken().ToString())));
                        return null;
                    }

                    // A null or empty run already had its error recorded by the helper, so the
                    // block returns null without adding another.
                    List<PageRule.ListSeparator> separators = ParseSeparators(stream, errors);

                    if (separators == null || separators.Count == 0)
                    {
                        return null;
                    }

                    for (int i = 0; i < separators.Count; i++)
                    {
                        value.Add(separators[i]);
                    }

                    if (stream.IsAtEnd())
                    {
                        result.Add(value);
                        break;
                    }

                    // ParseSeparators returns successfully only at the end of the stream or before
                    // a comma, so this exception marks a broken stream state rather than bad
                    // input.
                    if (stream.PeekNext().IsComma())
                    {
                        stream.Read();
                        stream.ConsumeWhitespace();
                        result.Add(value);
                    }
                    else
                    {
                        throw new InvalidOperationException(string.Format(StringTable.Lookup(678551729), stream.PeekNext().GetValueType().ToString(), stream.PeekNext().ToString(), value.ToString()));
                    }
                }
            }
            else if (token.GetPreservedToken().GetTokenType() == CssTokenType.ColonToken)
            {
                List<PageRule.ListSeparator> separators = ParseSeparators(stream, errors);

                if (separators == null || separators.Count == 0)
                {
                    return null;
                }

                // With no name, the first separator is passed to the constructor and the remaining
                // separators are added after it.
                value = new PageRule.CompoundValue(separators[0]);

                for (int i = 1; i < separators.Count; i++)
                {
                    value.Add(separators[i]);
                }

                if (stream.IsAtEnd())
                {
                    result.Add(value);
                    break;
                }

                if (stream.PeekNext().IsComma())
                {
                    stream.Read();
                    stream.ConsumeWhitespace();
                    result.Add(value);
                }
                else
                {
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678551729), stream.PeekNext().GetValueType().ToString(), stream.PeekNext().ToString(), value.ToString()));
                }
            }
            else
            {
                errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678553508), token.GetPreservedToken().GetTokenType().ToString(), token.GetPreservedToken().ToString())));
                return null;
            }
        }

        return result;
    }

    private static List<PageRule.ListSeparator> ParseSeparators(CssTokenStream stream, RuleCollection errors)
    {
        // Precondition: the item just read is the colon. Stepping back one item makes the loop's
        // first pass read that colon again.
        if (stream.Current().GetValueType() != ComponentValueType.PreservedToken || stream.Current().GetPreservedToken().GetTokenType() != CssTokenType.ColonToken)
        {
            throw new ArgumentException(StringTable.Lookup(678553369));
        }

        stream.Rewind(1);

        var separators = new List<PageRule.ListSeparator>(4);

        // At most four separators are read, each introduced by a colon or by whitespace. A comma
        // is put back for the caller and ends the run.
        for (int index = 1; index <= 4; index++)
        {
            if (stream.IsAtEnd())
            {
                return separators;
            }

            ComponentValueItem token = stream.Read();

            if (token.GetValueType() != ComponentValueType.PreservedToken)
            {
                errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678553246), token.GetValueType().ToString(), token.ToString(), index)));
                return null;
            }

            if (token.GetPreservedToken().GetTokenType() != CssTokenType.ColonToken)
            {
                if (token.GetPreservedToken().GetTokenType() == CssTokenType.CommaToken)
                {
                    stream.Rewind(1);
                    return separators;
                }

                if (token.GetPreservedToken().GetTokenType() == CssTokenType.WhitespaceToken)
                {
                    stream.Rewind(1);

                    // The whitespace item just read guarantees that at least one item is consumed.
                    // Trailing whitespace before the end or a comma ends the run.
                    if (stream.ConsumeWhitespace() < 1)
                    {
                        throw new InvalidOperationException(StringTable.Lookup(678553172));
                    }

                    if (stream.IsAtEnd() || stream.PeekNext().IsComma())
                    {
                        return separators;
                    }
                }
                else
                {
                    errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678552881), token.GetPreservedToken().GetTokenType().ToString(), token.GetPreservedToken().ToString(), index)));
                    return null;
                }
            }

            // ParseSeparator reads the item directly after the colon or whitespace, so whitespace
            // after a colon is reported as a non-identifier. "x:a b" gives two separators, while
            // "x: a" fails.
            PageRule.ListSeparator? separator = ParseSeparator(stream, errors);

            if (!separator.HasValue)
            {
                return null;
            }

            // A separator repeated within one run is an error that names the separator and its
            // position.
            if (separators.Contains(separator.Value))
            {
                errors.Add(new FileLocation(stream.Current().GetTarget(), string.Format(StringTable.Lookup(678552629), separator.Value.GetName(), index)));
                return null;
            }

            separators.Add(separator.Value);
        }

        // After a fourth separator, only whitespace may come before the end or a comma, so "x:a b
        // c d e" fails at e.
        stream.ConsumeWhitespace();

        if (stream.IsAtEnd() || stream.PeekNext().IsComma())
        {
            return separators;
        }

        errors.Add(new FileLocation(stream.Current().GetTarget(), string.Format(StringTable.Lookup(678552702), stream.PeekNext().GetValueType().ToString(), stream.PeekNext().ToString())));
        return null;
    }

    private static PageRule.ListSeparator? ParseSeparator(CssTokenStream stream, RuleCollection errors)
    {
        // The end of the stream directly after a colon is reported at the current item.
        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.Current().GetTarget(), StringTable.Lookup(678558718)));
            return null;
        }

        ComponentValueItem token = stream.Read();

        if (token.GetValueType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678558497), token.GetValueType().ToString(), token.ToString())));
            return null;
        }

        if (token.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
        {
            errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678558454), token.GetPreservedToken().GetTokenType().ToString(), token.GetPreservedToken().ToString())));
            return null;
        }

        string name = ((IdentifierNode)token.GetPreservedToken()).GetName();
        // A name that FromName does not recognize gives null here and is reported with that name.
        PageRule.ListSeparator? separator = PageRule.ListSeparator.FromName(name);

        if (!separator.HasValue)
        {
            errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678558087), name)));
            return null;
        }

        return separator.Value;
    }
}
