/// <summary>
/// Creates a new block parser for a block type, one case per type, so each call returns a fresh
/// instance rather than a shared one. Sixteen types are mapped. Any other value, including a number
/// outside the enum, falls to the default branch and throws an InvalidOperationException.
/// </summary>
internal static class BlockParserFactory
{
    internal static BlockParser Create(BlockType type)
    {
        switch (type)
        {
            case BlockType.Paragraph:
                return new ParagraphParser();
            case BlockType.EndOfLine:
                return new EndOfLineParser();
            case BlockType.AtxHeading:
                return new AtxHeadingParser();
            case BlockType.SetextHeading:
                return new SetextHeadingParser();
            case BlockType.BlankLine:
                return new BlankLineParser();
            case BlockType.Quote:
                return new QuoteParser();
            case BlockType.Table:
                return new TableParser();
            case BlockType.Row:
                return new RowParser();
            case BlockType.Cell:
                return new CellParser();
            case BlockType.HorizontalRule:
                return new HorizontalRuleParser();
            case BlockType.IndentedCode:
                return new IndentedCodeParser();
            case BlockType.FencedCode:
                return new FencedCodeParser();
            case BlockType.FootnoteDefinition:
                return new FootnoteDefinitionParser();
            case BlockType.BulletListItem:
                return new BulletListItemParser();
            case BlockType.OrderedListItem:
                return new OrderedListItemParser();
            case BlockType.LinkDefinition:
                return new LinkDefinitionParser();
            default:
                // The type is formatted into the message, so the exception names the unmatched
                // value; a BlockType member added without its own case here makes Create throw for
                // it.
                throw new System.InvalidOperationException(string.Format(StringTable.Get(-746538991), type));
        }
    }
}
