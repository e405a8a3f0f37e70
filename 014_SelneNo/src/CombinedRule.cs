/// <summary>
/// Rule that matches when the owner matches the first operand and the node matches the second.
/// </summary>
internal sealed class CombinedRule : BinaryExpressionBase
{
    public CombinedRule(ITextSearcher first, ITextSearcher second) : base(first, second)
    {
    }

    public override int GetStart()
    {
        return 11;
    }

    public override string GetText()
    {
        return GetFirstOperand().GetText() + StringTable.GetString(1522945178) + GetSecondOperand().GetText();
    }

    /// <summary>
    /// Matches only when the owner is an IScopedConfig whose parent kind is Element. The first
    /// operand is tested against that owner with null text, the second against this scope with the
    /// given text.
    /// </summary>
    public override bool Matches(IScopedConfig scope, string text)
    {
        object owner = scope.GetOwner();
        var parent = owner as IScopedConfig;
        return parent != null
            && parent.GetParent() == NodeKind2.Element
            && GetFirstOperand().Matches(parent, null)
            && GetSecondOperand().Matches(scope, text);
    }
}
