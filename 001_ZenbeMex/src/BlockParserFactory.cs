/*
 * Maps each block kind to a freshly created parser instance on every call. Several kinds map to
 * classes whose names differ from the kind, for example Cell returns SeparatorRowParser. Any value
 * without a case, including one outside the enum, throws InvalidOperationException with the kind
 * in the message.
 */
using System;

internal static class BlockParserFactory
{
    internal static BlockNode CreateBlockParser(BlockKind kind)
    {
        switch (kind)
        {
            case BlockKind.Paragraph:
                return new ParagraphParser();

            case BlockKind.EndOfLine:
                return new EndOfLineParser();

            case BlockKind.AtxHeading:
                return new AtxHeadingParser();

            case BlockKind.SetextHeading:
                return new SetextHeadingBlock();

            case BlockKind.BlankLine:
                return new BlankLineParser();

            case BlockKind.Quote:
                return new QuoteParser();

            case BlockKind.Table:
                return new TableParser();

            case BlockKind.Row:
                return new TableRowParser();

            case BlockKind.Cell:
                return new SeparatorRowParser();

            case BlockKind.HorizontalRule:
                return new HorizontalRuleParser();

            case BlockKind.IndentedCode:
                return new IndentedCodeParser();

            case BlockKind.FencedCode:
                return new FencedCodeParser();

            case BlockKind.FootnoteDefinition:
                return new FootnoteDefinitionParser();

            case BlockKind.BulletListItem:
                return new BulletListItemParser();

            case BlockKind.OrderedListItem:
                return new OrderedListItemParser();

            case BlockKind.LinkDefinition:
                return new LinkDefinitionParser();

            // A BlockKind member added without a case here reaches this throw at run time whenever
            // a parser is requested for it.
            default:
                throw new InvalidOperationException(String.Format("Unexpected node type {0}.", kind));
        }
    }
}
