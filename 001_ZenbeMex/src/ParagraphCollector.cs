/// <summary>
/// Gathers a paragraph's text lines in the bdds() list and decides how the paragraph reacts to a
/// block that follows it. A setext heading takes over the paragraph's content and closes it. A
/// table takes the last gathered line as its pipe-separated first row. An ordered list item whose
/// elks() is not 1 can be rejected. All other blocks fall through to the base container.
/// </summary>
internal sealed class ParagraphCollector : BlockContainer
{
    public ParagraphCollector() { }
    internal override bool AcceptText(string text, int i)
    {
        // Text that fails the byqg check is refused and nothing is stored.
        if (!byqg(text, i))
            return false;
        bdds().Add(byqx());
        return true;
    }

    internal override bool Accept(Block2 block)
    {
        switch (block.NodeKind())
        {
            case BlockType.SetextHeading:
                ((SetextHeadingParser)block).CopyFrom(this);
                byqf(BlockState.Closed);
                bddo();
                return false;
            case BlockType.Table:
                // Requires at least one gathered line; with an empty list the index becomes -1 and
                // the list throws ArgumentOutOfRangeException.
                string str = bdds()[bdds().Count - 1];
                ((CellList)block).csng(new PipeSeparatedList(str));
                bdds().RemoveAt(bdds().Count - 1);
                // When the moved line was the only one, nothing remains and the paragraph closes.
                if (bdds().Count == 0)
                    byqf(BlockState.Closed);
                bddo();
                return false;
            case BlockType.OrderedListItem:
                if ((((ListFormat4)block).elks()) != 1)
                {
                    ListBlock list = (ListBlock)byqf(new BlockType[] { BlockType.BulletListItem, BlockType.OrderedListItem });
                    // Precedence groups this as list == null || (!list.byqr() && a suspended list
                    // exists), so a missing enclosing list alone triggers rejection.
                    if (list == null || !list.byqr() && FindSuspendedList(list) != null)
                    {
                        this.byqg();
                        block.byqf(BlockState.Rejected);
                    }
                }
                // This branch returns false whether or not the item was rejected.
                return false;
            default: return base.Accept(block);
        }
    }

    /// <summary>
    /// The paragraph contributes no prefix, suffix, list marker or indentation text.
    /// </summary>
    protected override string GetPrefix(string s, int i) { return string.Empty; }

    protected override string GetSuffix(string s, int i) { return string.Empty; }

    protected override string GetListMarker(string s, int i) { return string.Empty; }

    protected override string GetIndentation(string s, int i, int j) { return string.Empty; }

    private static ListBlock FindSuspendedList(Block2 block)
    {
        // The search starts at the block itself when it is a bullet or ordered list item, and
        // otherwise at the nearest such block found by byqf.
        ListBlock list = block.byqg(new BlockType[] { BlockType.BulletListItem, BlockType.OrderedListItem }) ? (ListBlock)block : (ListBlock)block.byqf(new BlockType[] { BlockType.BulletListItem, BlockType.OrderedListItem });
        // Walks outward through the list blocks and returns the first one in the Suspended state,
        // or null when the chain ends.
        for (; list != null; list = (ListBlock)list.byqf(new BlockType[] { BlockType.BulletListItem, BlockType.OrderedListItem }))
            if (list.byqs() == BlockState.Suspended)
                return list;
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockType NodeKind() { return BlockType.Paragraph; }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockLevel OutlineLevel() { return BlockLevel.ListTight; }

    /// <summary>
    /// Depth is taken from byra() instead of being stored here.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override int Depth() { return byra(); }
}
