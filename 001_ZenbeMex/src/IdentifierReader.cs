/// <summary>
/// Extracts a name from a token list and returns null for any other shape. After at most one token
/// for which cqez holds is skipped, the current token must have cqex of zero and a non-empty name.
/// The next token, again after at most one cqez skip, must satisfy cqey.
/// </summary>
internal sealed class IdentifierReader
{
    private int position;

    private readonly System.Collections.Generic.IList<Token2> tokens;

    private Token2 current;

    private IdentifierReader(System.Collections.Generic.IList<Token2> tokens)
    {
        this.tokens = tokens;
    }

    internal static string ReadIdentifier(System.Collections.Generic.IList<Token2> tokens)
    {
        IdentifierReader reader = new IdentifierReader(tokens);
        return reader.Read();
    }

    private string Read()
    {
        position = 0;
        // A null or empty list returns null before any token is read.
        if (tokens == null || position >= tokens.Count)
        {
            return null;
        }
        current = position < tokens.Count ? tokens[position] : Token2.cqew;
        SkipIgnorable();
        if ((int)current.cqex() != 0)
        {
            return null;
        }
        string name = ((NamedWrapper)(object)current).Name();
        if (name.Length == 0)
        {
            return null;
        }
        Advance();
        SkipIgnorable();
        if (!current.cqey())
        {
            return null;
        }
        return name;
    }

    private void SkipIgnorable()
    {
        // This is an if, not a loop, so it skips at most one token per call.
        if (current.cqez())
        {
            Advance();
        }
    }

    private void Advance()
    {
        if (position < tokens.Count)
        {
            position++;
            // Past the last token, current becomes the cqew sentinel, so Read can still test a
            // token rather than index out of range.
            current = position < tokens.Count ? tokens[position] : Token2.cqew;
        }
    }
}
