/// <summary>
/// Adapts a converter to a node: each applied item state is also copied onto the node's own item
/// table, marking it and clearing its lock, and errors are created through the parse context with
/// that node.
/// </summary>
internal sealed class ContextConverter : ConverterBase
{
	private BaseNode node;

	public ContextConverter(ItemTable items, BaseNode node, ParseContext provider)
		: base(items, provider)
	{
		this.node = node;
	}

	public override void ApplyItemState(int index, ValueBase value, bool marked)
	{
		base.ApplyItemState(index, value, marked);
		ItemTable itemTable = ((IDocumentContainer)node).GetItemTable(null);
		if (itemTable != null)
		{
			itemTable.SetItem(index, value);
			itemTable.SetMarked(index, marked);
			itemTable.SetLocked(index, false);
		}
	}

	protected override DeclarationBlock CreateError(string text)
	{
		ParseContext context = GetContext();
		return (DeclarationBlock)context.CreateError(text, node);
	}
}
