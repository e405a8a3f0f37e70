/// <summary>
/// A rule of kind Special that matches no node. It is ready only while it is active and its parent,
/// cast to SourceRuleBase, is ready, and it is hidden whenever it is not shown.
/// </summary>
internal sealed class SpecialRule : SourceRuleBase
{
	internal SpecialRule(MarkdownDelimiterParser parser, int position) : base(parser, position)
	{
	}

	internal override bool Matches(ElementNode node)
	{
		return false;
	}

	internal override NodeKind Kind
	{
		get
		{
			return NodeKind.Special;
		}
	}

	internal override bool IsReady
	{
		get
		{
			return this.IsActive() && ((SourceRuleBase)(object)this.Parent).IsReady;
		}
	}

	protected override bool IsHidden
	{
		get
		{
			return !this.IsShown();
		}
	}
}
