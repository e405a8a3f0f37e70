/// <summary>
/// Element node, named from the string table, that writes nothing itself and passes the writer to
/// each child in order.
/// </summary>
internal sealed class DefaultGroup : ElementNode4
{
	internal DefaultGroup() : base(StringTable2.Lookup(-2076258596))
	{
	}

	internal override void Accept(HtmlStreamWriter d)
	{
		foreach (TreeNode3 node in this.GetChildren2())
		{
			node.Accept(d);
		}
	}
}
