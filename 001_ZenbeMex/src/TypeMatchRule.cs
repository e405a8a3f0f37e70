/// <summary>
/// Operator token of kind Inequality. It creates no child node, reports itself disabled, and is
/// compatible only when non-empty, paired with an Operator-kind node, and accepted by JoinHelper.
/// </summary>
internal sealed class TypeMatchRule : OperatorToken
{
	internal TypeMatchRule(MarkdownDelimiterParser parser, int position) : base(parser, position)
	{
	}

	internal override ElementNode CreateNoChild()
	{
		return null;
	}

	internal override bool IsCompatibleWith(ElementNode node)
	{
		if (IsEmpty)
			return false;

		if (node.RuleKind != NodeKind.Operator)
			return false;

		return JoinHelper.CanJoin(this, node);
	}

	internal override NodeKind RuleKind => NodeKind.Inequality;

	protected override bool IsEnabled => false;
}
