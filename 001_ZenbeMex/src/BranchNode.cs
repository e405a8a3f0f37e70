/// <summary>
/// Reports itself as a Branch node and accepts a candidate in zpa only when the candidate is a
/// Leaf, its own ebcf() is false, MarkdownLinkTarget.IsBalancedBetween passes and ebca() returns a
/// border. If that border's ebcf() is true the candidate is accepted at once. Otherwise it calls
/// ebbw with the candidate, asks the border's bmii() for a join, calls ebbx and accepts when the
/// join is non-null. avzf applies the same border test, and abfz is always false.
/// </summary>
internal sealed class BranchNode : dpl
{
    internal BranchNode(Context genericTable, int startIdx) : base(genericTable, startIdx)
    {
    }

    internal override bool zpa(Block3 candidate)
    {
        if (candidate.abfy() != NodeType2.Leaf) return false;
        if (this.ebcf()) return false;

        if (!MarkdownLinkTarget.IsBalancedBetween(this, candidate)) return false;

        Block3 border = this.ebca();
        if (border == null) return false;

        if (border.ebcf()) return true;

        this.ebbw(candidate);
        Block3 joined = border.bmii();
        this.ebbx();
        return joined != null;
    }

    internal override NodeType2 abfy()
    {
        return NodeType2.Branch;
    }

    internal override bool avzf()
    {
        Block3 border = this.ebca();
        return border != null && border.ebcf();
    }

    protected override bool abfz()
    {
        return false;
    }
}
