/// <summary>
/// Reads one page selector from a CSS token stream. After optional whitespace, the next token must
/// be an identifier: either one of four reserved names mapped to fixed selectors, or a name that
/// passes IdentifierRules and becomes a named selector. CompleteSelector then allows only
/// whitespace followed by end of input or a semicolon. Every failure adds a located error to errors
/// and returns an empty nullable, so callers test HasValue.
/// </summary>
internal static class KeywordValueParser
{
    internal static System.Nullable<PageSelector> ParseKeyword(CssTokenStream stream, RuleCollection errors)
    {
        // The count of skipped whitespace is used only in the error message for a leading
        // semicolon.
        int skipped = stream.ConsumeWhitespace();
        if (stream.IsAtEnd())
        {
            // Empty or whitespace-only input is an error located at the stream itself, because
            // there is no token to point to.
            errors.Add((INamed2)new FileLocation(stream.GetTarget(), StringTable.Lookup(678555190)));
            return new System.Nullable<PageSelector>();
        }
        ComponentValueItem item = stream.Read();
        // Anything other than a single preserved token is rejected, and the error reports its
        // value type and text.
        if (item.GetValueType() != ComponentValueType.PreservedToken)
        {
            errors.Add((INamed2)new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678554946), (object)item.GetValueType().ToString(), (object)item.ToString())));
            return new System.Nullable<PageSelector>();
        }

        if (item.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
        {
            // The semicolon goes back into the stream so the caller can still end the declaration
            // at it.
            stream.Rewind(1);
            errors.Add((INamed2)new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678555214), (object)skipped)));
            return new System.Nullable<PageSelector>();
        }

        if (item.GetPreservedToken().__ne21344cafc12eb069cfbe3db() != CssTokenType.IdentToken)
        {
            errors.Add((INamed2)new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678555121), (object)item.GetPreservedToken().__ne21344cafc12eb069cfbe3db().ToString(), (object)item.GetPreservedToken().ToString())));
            return new System.Nullable<PageSelector>();
        }
        string name = ((IdentifierNode)(object)item.GetPreservedToken()).GetName();
        // Reserved names are matched ordinally, so case must match exactly; a name in another case
        // falls through to the named-selector path.
        if (string.Equals(StringTable.Lookup(678474246), name, System.StringComparison.Ordinal))
            return CompleteSelector(stream, errors, PageSelector.All);
        if (string.Equals(StringTable.Lookup(678468093), name, System.StringComparison.Ordinal))
            return CompleteSelector(stream, errors, PageSelector.First);
        if (string.Equals(StringTable.Lookup(678468047), name, System.StringComparison.Ordinal))
            return CompleteSelector(stream, errors, PageSelector.Left);
        if (string.Equals(StringTable.Lookup(678467897), name, System.StringComparison.Ordinal))
            return CompleteSelector(stream, errors, PageSelector.Right);
        FileLocation error;
        // ValidateOptionName returns null for an acceptable name and a ready-made error otherwise.
        if ((error = IdentifierRules.ValidateOptionName(name)) != null)
        {
            errors.Add((INamed2)error);
            return new System.Nullable<PageSelector>();
        }
        return CompleteSelector(stream, errors, PageSelector.FromName(name));
    }

    private static System.Nullable<PageSelector> CompleteSelector(CssTokenStream stream, RuleCollection errors, PageSelector selector)
    {
        stream.ConsumeWhitespace();
        if (stream.IsAtEnd())
        {
            return new System.Nullable<PageSelector>(selector);
        }
        // The semicolon is only peeked, not consumed, so it stays for the caller, as with the
        // Rewind in ParseKeyword.
        ComponentValueItem next = stream.PeekNext();
        if (next.GetValueType() == ComponentValueType.PreservedToken && next.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
        {
            return new System.Nullable<PageSelector>(selector);
        }
        // Any other trailing token, such as a second identifier, fails the whole selector even
        // though the name itself was valid.
        errors.Add((INamed2)new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678554845), (object)selector.IsPseudo(), (object)next.GetValueType().ToString(), (object)next.ToString())));
        return new System.Nullable<PageSelector>();
    }
}
