/// <summary>
/// Keeps the block parsers and the order in which they are tried.
/// </summary>
internal sealed class BlockParserRegistry
{
    /// <summary>
    /// Parser instances indexed by block kind. A slot keeps a parser whose TryStart failed, so the
    /// next call reuses it, and it is cleared once its parser starts, so a returned parser is never
    /// handed out again.
    /// </summary>
    private readonly IndexedList<Block2> mParsers = new IndexedList<Block2>();
    /// <summary>
    /// Kinds in the order FindBlock tries them, so an earlier kind wins when several could start.
    /// </summary>
    private readonly IntList mEnabledKinds = new IntList();

    internal BlockParserRegistry()
    {
        Initialize();
    }

    private static readonly BlockType[] DefaultKinds = new BlockType[]
    {
        BlockType.Quote,
        BlockType.Table,
        BlockType.AtxHeading,
        BlockType.SetextHeading,
        BlockType.HorizontalRule,
        BlockType.BulletListItem,
        BlockType.OrderedListItem,
        BlockType.IndentedCode,
        BlockType.FencedCode,
        BlockType.FootnoteDefinition,
        BlockType.BlankLine,
        BlockType.EndOfLine,
        BlockType.Paragraph
    };

    internal void Initialize()
    {
        // Returns early when the count already matches DefaultKinds, without comparing the
        // entries.
        if (mEnabledKinds.Count() == DefaultKinds.Length)
            return;

        mEnabledKinds.Clear();
        foreach (BlockType kind in DefaultKinds)
            mEnabledKinds.Add((byte)kind);
    }

    internal void EnableKind(BlockType kind)
    {
        mEnabledKinds.AddUnique((byte)kind);
    }

    /// <summary>
    /// Returns the first parser that starts at offset, or null if none does.
    /// </summary>
    internal Block2 FindBlock(string line, int offset)
    {
        for (int i = 0; i < mEnabledKinds.Count(); i++)
        {
            Block2 block = TryParser(line, offset, (BlockType)mEnabledKinds[i]);
            if (block != null)
                return block;
        }

        return null;
    }

    private Block2 TryParser(string line, int offset, BlockType kind)
    {
        // An empty slot gets a fresh parser from BlockParserFactory.Create.
        Block2 parser = mParsers[(byte)kind];
        if (parser == null)
            parser = BlockParserFactory.Create(kind);

        if (parser.TryStart(line, offset))
        {
            mParsers[(byte)kind] = null;
            return parser;
        }

        mParsers[(byte)kind] = parser;
        return null;
    }
}
