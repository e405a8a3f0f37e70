/// <summary>
/// Block that recognizes a line made of at least three identical rule characters, optionally
/// separated by spaces. It renders that line as a horizontal rule, bracketed by the writer's etyh
/// and etyi calls.
/// </summary>
internal sealed class HorizontalRuleBlock : BlockBase2
{
    public HorizontalRuleBlock() : base()
    {
    }
    internal override void RenderBlock(HtmlWriter2 writer)
    {
        writer.etyh(this);
        writer.etym().InsertHorizontalRule();
        writer.etyi(this);
    }
    internal override bool CanStartBlock(string line, int offset)
    {
        if (!bmha(line, offset))
        {
            return false;
        }
        if (bmhr().Length > 0)
        {
            return false;
        }
        if (bmht() > 3)
        {
            return false;
        }
        return IsRuleLine();
    }
    internal override bool CanInterrupt(BlockBase2 block)
    {
        return false;
    }
    internal override BlockKind2 GetBlockKind()
    {
        return BlockKind2.HorizontalRule;
    }
    protected override bool IsRuleCharacter(char c)
    {
        switch (c)
        {
            case '-':
            case '_':
            case '*':
            case ' ':
                return true;
            default:
                return false;
        }
    }
    internal override BlockPriority GetSortOrder()
    {
        return BlockPriority.FirstNonEmptyLine;
    }
    private bool IsRuleLine()
    {
        // Every non-space character must equal the first character of bmhp, and there must be at
        // least three of them. For example, "- - -" passes while "-*-" and "--" fail; a line
        // starting with a space fails whenever it has any mark.
        if (bmhp().Length < 3)
        {
            return false;
        }
        int count = 0;
        string text = bmhp();
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (ch != ' ')
            {
                if (ch != bmhp()[0])
                {
                    return false;
                }
                count++;
            }
        }
        return count >= 3;
    }
}
