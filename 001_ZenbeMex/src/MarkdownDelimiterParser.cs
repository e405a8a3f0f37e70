/*
 * Recognises a run of inline Markdown delimiter characters at a position in the source text and
 * splits that run into one token node per delimiter. TryMatchDelimiter must succeed first, since
 * it stores the source and the position after the match. GetTokens then builds the tokens from
 * bmhp() once and caches them. The underline option only decides whether '+' counts as a
 * delimiter.
 */
#pragma warning disable 1591

internal sealed class MarkdownDelimiterParser : BlockBase2
{
    private int position;
    private string source;
    private System.Collections.Generic.List<ElementNode> tokens;
    private readonly ZenbeMex.Loading.MarkdownLoadOptions options;

    internal MarkdownDelimiterParser()
    {
    }

    internal MarkdownDelimiterParser(ZenbeMex.Loading.MarkdownLoadOptions options)
    {
        this.options = options;
    }

    public override string ToString()
    {
        return bmhp();
    }

    internal override bool TryMatchDelimiter(string text, int start)
    {
        if (!bmha(text, start))
        {
            return false;
        }

        source = text;
        // An empty bmhp() leaves nothing to tokenise, so the match is refused.
        if (bmhp().Length == 0)
        {
            return false;
        }

        SetPosition(start + bmho().Length);
        // The match holds unless the position after it is a boundary by BlockClassifier.ahkl. In
        // that case only a following backtick keeps it. IsAtBoundary reads source, which is why
        // source is assigned above.
        return !IsAtBoundary() || text[GetPosition()] == '`';
    }

    internal override bool MatchesOther(BlockBase2 other)
    {
        return false;
    }

    protected override bool IsInlineDelimiter(char c)
    {
        switch (c)
        {
            case '*':
            case '_':
            case '~':
                return true;
            default:
            {
                // '+' is a delimiter only when options exist and ImportUnderlineFormatting is on,
                // so a parser built without options never accepts it.
                if (c == '+' && IsUnderlineEnabled())
                {
                    return true;
                }

                // The rest of the accepted set is ` < > [ ] ( ) ! and ^; any other character
                // returns false.
                if (c != '`' && c != '<' && c != '>' && c != '[' && c != ']' && c != '(' && c != ')' && c != '!')
                {
                    return c == '^';
                }

                return true;
            }
        }
    }

    protected override bool IsNotDelimiter(char c)
    {
        return !IsInlineDelimiter(c);
    }

    protected override string GetPrefix(string text, int start, int length)
    {
        return string.Empty;
    }

    protected override string GetSuffix(string text, int start, int length)
    {
        return string.Empty;
    }

    protected override string GetEscaped(string text, int start)
    {
        return string.Empty;
    }

    private ElementNode CreateToken(int index)
    {
        // Each character of bmhp() maps to its own node type. A character outside the cases below
        // throws, so bmhp() must hold only these.
        char c = bmhp()[index];
        switch (c)
        {
            case '*':
                return new msj(this, index);
            case '_':
                return new aaz(this, index);
            case '~':
                return new PairNode(this, index);
            case '+':
                return new ValueTypeSymbol(this, index);
            case '`':
                return new UnboundedRange(this, index);
            case '<':
                return new TypeMatchRule(this, index);
            case '>':
                return new ler(this, index);
            case '[':
                return new ClosedBlock(this, index);
            case ']':
                return new ChildNode(this, index);
            case '(':
                return new pzu(this, index);
            case ')':
                return new SpecialRule(this, index);
            case '!':
                return new siv(this, index);
            case '^':
                return new ListBlockNode(this, index);
            default:
                throw new System.ArgumentOutOfRangeException(string.Format(StringTable.cgza(1247791590), c));
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockKind2 Kind()
    {
        return BlockKind2.DelimiterRun;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockPriority Priority()
    {
        return default(BlockPriority);
    }

    internal System.Collections.Generic.List<ElementNode> GetTokens()
    {
        // The list is built only on the first call; later calls return the same list.
        if (tokens == null)
        {
            tokens = new System.Collections.Generic.List<ElementNode>();
            int offset = 0;
            while (offset < bmhp().Length)
            {
                ElementNode token = CreateToken(offset);
                // Each token reports through apta() how many characters it consumed, and the next
                // token starts after them; for example, a two-character token at offset 0 moves
                // the next one to offset 2.
                offset += token.apta();
                tokens.Add(token);
            }
        }

        return tokens;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string Source()
    {
        return source;
    }

    internal int GetPosition()
    {
        return position;
    }

    private void SetPosition(int value)
    {
        position = value;
    }

    internal bool IsAtBoundary()
    {
        return BlockClassifier.ahkl(source, GetPosition());
    }

    private bool IsUnderlineEnabled()
    {
        return options != null && options.ImportUnderlineFormatting;
    }
}
