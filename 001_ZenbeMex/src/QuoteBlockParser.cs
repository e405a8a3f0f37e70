using System;

/// <summary>
/// Recognises block quote lead-ins; a quote carries no content, label or title of its own, only
/// child blocks.
/// </summary>
internal sealed class QuoteBlockParser : CompositeNode4
{
    public QuoteBlockParser()
    {
    }

    /// <summary>
    /// Clause 5.1.1 and line 1 of Clause 4.4.
    /// </summary>
    /// <param name="line">Line.</param>
    /// <param name="offset">Offset</param>
    /// <returns>
    /// True, if this line marks the beginning of a block quote.
    /// </returns>
    internal override bool IsValidLeadIn(string line, int offset)
    {
        // A lead-in needs a marker read at the offset, a non-empty marker and an indent of at most
        // three.
        if (!TryReadMarker(line, offset))
            return false;

        string marker = GetMarker();
        if (marker.Length == 0)
            return false;

        int indent = GetIndent();
        if (indent > 3)
            return false;

        return true;
    }

    internal override bool FindMatch(Block2 block)
    {
        // A setext heading is absorbed only when it has lines; an empty one is still reported as
        // matched.
        if (block.Kind() == BlockType.SetextHeading)
        {
            if (((SetextHeadingParser)block).GetLines().Count > 0)
                AppendChild(block);
            return true;
        }

        // Note: in the case of the "BlankLine" type of the artificial block,
        // we replace it with a block quote, so the empty line that ends the
        // quote can be part of the quote.
        Block2 child = block.Kind() == BlockType.BlankLine ? new EmptyBlock() : block;
        AppendChild(child).SetKind(BlockType.QuoteParagraph);
        return true;
    }

    protected override string ReadTokenWithSpace(string line, int offset)
    {
        // Only a non-empty token is extended, and only when a whitespace character follows it
        // within the line.
        string token = base.ReadTokenWithSpace(line, offset);
        if (token.Length > 0)
        {
            int next = offset + token.Length;
            if (next < line.Length)
            {
                char nextChar = line[next];
                if (char.IsWhiteSpace(nextChar))
                    token = string.Format(StringTable2.Lookup(-2076897589), token, nextChar);   // Restore actual space character.
            }
        }

        return token;
    }

    protected override string ScanContent(string line, int offset, int length)
    {
        return string.Empty;
    }

    protected override string ScanLabel(string line, int offset, int length)
    {
        return string.Empty;
    }

    protected override string ScanTitle(string line, int offset)
    {
        return string.Empty;
    }

    /// <summary>
    /// The only closing character is the quote marker itself.
    /// </summary>
    protected override bool IsClosingChar(char value)
    {
        return value == '>';
    }

    internal override BlockType Kind()
    {
        return BlockType.Quote;
    }

    internal override BlockLevel Category()
    {
        return BlockLevel.Standard;
    }

    /// <summary>
    /// A marker must be at least one character long.
    /// </summary>
    protected override int MinLength()
    {
        return 1;
    }
}
