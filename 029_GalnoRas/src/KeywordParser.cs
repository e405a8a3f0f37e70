/// <summary>
/// Reads one identifier from a CSS token stream and maps it to an ImportMode. Each failure adds one
/// located message to errors and returns null: end of input, a semicolon, a non-token item, a token
/// not of type 0, or a name that ImportMode.TryParse rejects.
/// </summary>
internal static class KeywordParser
{
    internal static ImportMode? ParseKeyword(CssTokenStream stream, RuleCollection errors)
    {
        // The position returned after skipping whitespace is used only in the semicolon message.
        int position = stream.ConsumeWhitespace();
        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.GetTarget(), StringTable.Lookup(678506702)));
            return null;
        }

        ComponentValueItem item = stream.Read();
        if (item.GetValueType() == 0 && item.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
        {
            // The semicolon is pushed back so the caller still sees the end of the statement.
            stream.Rewind(1);
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678506500), position)));
            return null;
        }

        if (item.GetValueType() != 0)
        {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678508449), item.GetValueType(), item.ToString())));
            return null;
        }

        // Only token type 0 reaches the cast to IdentifierNode below.
        if (item.GetPreservedToken().GetTokenType() != 0)
        {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678508325), item.GetPreservedToken().GetTokenType(), item.GetPreservedToken().ToString())));
            return null;
        }

        string name = ((IdentifierNode)item.GetPreservedToken()).GetName();
        ImportMode? mode = ImportMode.TryParse(name);
        if (!mode.HasValue)
        {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678508196), name)));
            return null;
        }

        return mode;
    }
}
