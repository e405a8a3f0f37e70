/// <summary>
/// Matches a node by its position among siblings with equal name and prefix, counted from the
/// parent's last child backwards, so the last such sibling has position 0; for children a, b, a the
/// first a gets 1. The count goes to the progression. A node with no parent, or not found among the
/// children, does not match. Both display strings wrap the progression's expression.
/// </summary>
internal sealed class IndexedNodeFilter : FilterBase
{
	private readonly ArithmeticProgression progression;

	internal IndexedNodeFilter(ArithmeticProgression progression)
	{
		this.progression = progression;
	}

	internal override bool Matches(INode2 node, MatchContext context)
	{
		INode2 parent = node.Parent2();
		if (parent == null)
		{
			return false;
		}
		int position = 0;
		INode2[] children = parent.GetChildren();
		for (int i = 0; i < children.Length; i++)
		{
			INode2 sibling = children[children.Length - i - 1];
			if (sibling == node)
			{
				return progression.Matches(position);
			}
			if (sibling.GetName() == node.GetName() && sibling.GetPrefix() == node.GetPrefix())
			{
				position++;
			}
		}
		return false;
	}

	internal override string DisplayPrefix()
	{
		return StringTable2.Lookup(-2076432108) + progression.ToExpression() + StringTable2.Lookup(-2076844136);
	}

	protected override string DisplayLabel()
	{
		return StringTable2.Lookup(-2076432077) + progression.ToExpression() + StringTable2.Lookup(-2076844136);
	}
}
