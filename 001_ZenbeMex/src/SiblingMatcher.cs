/// <summary>
/// Block handler that never takes text, since HandleText returns false, and ends any block it is
/// given, reporting it handled. It reports the link-text kind and included priority.
/// IsBracketedRange asks BlockClassifier whether '[' and ']' enclose the span from start to end.
/// </summary>
internal sealed class SiblingMatcher : BlockHandler
{
    public SiblingMatcher()
    {
    }

    internal override bool HandleText(string text, int position)
    {
        return false;
    }

    internal override bool HandleNode(BlockBase2 block)
    {
        EndBlock(block);
        return true;
    }

    internal static bool IsBracketedRange(ElementNode start, ElementNode end)
    {
        return BlockClassifier.IsEnclosedBy(start, end, '[', ']');
    }

    internal override BlockKind2 LinkKind
    {
        get
        {
            return BlockKind2.LinkText;
        }
    }

    internal override BlockPriority Priority
    {
        get
        {
            return BlockPriority.Included;
        }
    }

    protected override string DisplayName
    {
        get
        {
            return StringTable.GetString(1247211564);
        }
    }
}
