/// <summary>
/// Collects candidate nodes and keeps the one with the smallest GetDistance among element or
/// attribute nodes whose name matches ordinally and whose custom flag matches. Each SetValue call
/// offers one candidate. A later node replaces the best only when it is strictly closer, and a node
/// at the same distance as the current best counts as a tie. GetValue returns null while any tie
/// with the current best remains.
/// </summary>
internal sealed class BestMatchTracker : IValueHolder3
{
    private readonly string name;
    private readonly bool isCustom;
    private ElementNode2 best;
    private int tieCount;

    internal BestMatchTracker(string name, bool isCustom)
    {
        this.name = name;
        this.isCustom = isCustom;
    }

    public void SetValue(ElementNode2 node)
    {
        if (!this.Matches(node))
        {
            return;
        }
        if (this.best == null)
        {
            this.best = node;
            this.tieCount = 0;
            return;
        }
        // A positive difference means the new node is closer. For example, a best at 5 and a node
        // at 3 give 2, so the node becomes best and the tie count resets.
        int difference = this.best.GetDistance() - node.GetDistance();
        if (difference == 0)
        {
            this.tieCount++;
            return;
        }
        if (difference > 0)
        {
            this.best = node;
            this.tieCount = 0;
        }
    }

    private bool Matches(ElementNode2 node)
    {
        Binder kind = node.GetKind();
        return (kind == Binder.Element || kind == Binder.Attribute) && node.IsCustom() == this.isCustom && System.String.Equals(node.GetName(), this.name, System.StringComparison.Ordinal);
    }

    public ElementNode2 GetValue()
    {
        if (this.tieCount != 0)
        {
            return null;
        }
        return this.best;
    }
}
