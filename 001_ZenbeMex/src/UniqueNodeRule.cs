/// <summary>
/// Accepts a node only when it has a parent and neither any following element sibling nor any
/// ancestor element matches both its name and prefix; preceding siblings are not checked, so among
/// same-named siblings only the last can pass.
/// </summary>
internal sealed class UniqueNodeRule : FilterBase
{
	internal override bool IsNotDuplicate(INode2 node, MatchContext context)
	{
		if (node.Parent2() == null)
		{
			return false;
		}
		INode2 current = node.NextElementSibling();
		while (current != null)
		{
			if (current.GetName() == node.GetName() && current.GetPrefix() == node.GetPrefix())
			{
				return false;
			}
			current = current.NextElementSibling();
		}
		current = node.ParentElement();
		while (current != null)
		{
			if (current.GetName() == node.GetName() && current.GetPrefix() == node.GetPrefix())
			{
				return false;
			}
			current = current.ParentElement();
		}
		return true;
	}

	internal override string GetName()
	{
		return StringTable2.Lookup(-2076431983);
	}

	protected override string GetCategory()
	{
		return StringTable2.Lookup(-2076431995);
	}
}
