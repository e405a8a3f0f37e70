/*
 * Builds one list item while an RTF list group is read. OnListStart creates and registers the
 * item, and later property and nested list-level callbacks fill it in.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListItemVisitor : ChildHandler
{
	private readonly List list;
	/// <summary>
	/// Stays null until OnListStart runs, so the property and child callbacks depend on that call
	/// order.
	/// </summary>
	private Item item;

	internal ListItemVisitor(RtfReaderState state, List list) : base(state)
	{
		this.list = list;
	}

	internal override void OnListStart(ValueBuffer value)
	{
		int id = list.GetItems().GetNextId();
		item = new Item((DocumentBase)GetDocument(), id);
		list.GetItems().Add(item);
	}

	internal override void ReadListProperty(ValueBuffer value)
	{
		string name = value.GetAsString();
		if (name == StringTable.GetString(1247296871))
		{
			item.FirstFlag = true;
		}
		else if (name == StringTable.GetString(1247297029))
		{
			item.Index = value.ParseInt();
		}
		else if (name == StringTable.GetString(1247296844))
		{
			item.SecondFlag = true;
		}
		else
		{
			SkipAttribute(value);
		}
	}

	internal override ChildHandler CreateListVisitor(ChildContext context)
	{
		if (context.GetKeyword() == CompatMode.ListLevel)
		{
			return new ListLevelBuilder2(DocumentServices, item.GetLevelTarget());
		}
		// Any other nested keyword gets no handler.
		return null;
	}
}
