using System.Text;

/// <summary>
/// Represents reader for a block enclosed in braces.
/// </summary>
internal sealed class BraceBlockReader : TokenReaderBase2
{
    /// <summary>
    /// Returns true if allow nested section parser for current instance.
    /// </summary>
    /// <returns>Allow nested section parser.</returns>
    internal override bool IsTerminal()
    {
        return false;
    }

    /// <summary>
    /// Parsers this instance.
    /// </summary>
    public override void ReadBody()
    {
        StringBuilder data = new StringBuilder();
        int openBracesCount = 0;
        while (true)
        {
            // Reads one character at a time; -1 is the end of input.
            int symbol = this.SourceContainer.ReadNextCharacter();
            if (symbol == '{')
            {
                openBracesCount++;
            }

            if (symbol == '}')
            {
                // Only a closing brace at depth zero ends the block; it is left out of the text,
                // while nested braces are kept.
                if (openBracesCount == 0)
                {
                    this.SourceContainer.SendParsedTokenToTokenConsumer(new StringKey(data.ToString()));
                    this.SourceContainer.SetNextSectionParseHandler(new FormulaTokenizer(this.SourceContainer, -1));
                    return;
                }
                else
                {
                    openBracesCount--;
                }
            }

            // Input that ends inside the block gives no token, and parsing moves to another
            // handler.
            if (symbol == -1)
            {
                this.SourceContainer.SetNextSectionParseHandler(new FlaggedPathItem(this.SourceContainer, true));
                return;
            }

            data.Append((char)symbol);
        }
    }
}
