/*
 * Builds one List while an RTF list group is read. VisitStart creates it with a fresh id,
 * attributes and list-level children fill it in, and VisitEnd adds it to the document's lists.
 * VisitEnd also links the style chosen by fgjr to the list's ListId.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListBuilder : ChildHandler
{
	private readonly NodeList2<Style> styles;
	private List list;

	internal ListBuilder(RtfReaderState state, NodeList2<Style> styles) : base(state)
	{
		this.styles = styles;
	}

	internal override void VisitStart(ValueBuffer value)
	{
		if (bjog().ebmc() == CompatMode.List)
		{
			// The list exists only when the context is CompatMode.List, and the later attribute
			// and child steps depend on it.
			int listId = bjod.GetDocument().Lists.fgkk();
			list = new List((DocumentBase)bjoh(), listId);
		}
	}

	internal override void VisitEnd()
	{
		if (bjog().ebmc() == CompatMode.List)
		{
			bjoh().Lists.fgki(list);
			Style style = styles[list.fgjr()];
			// A missing style leaves the list unlinked.
			if (style != null)
			{
				style.fiuu().cghl(list.ListId);
			}
		}
	}

	internal override void ProcessAttribute(ValueBuffer value)
	{
		string name = value.GetAsString();
		if (name == StringTable.cgza(1247296810))
		{
			list.fgjv(value.ParseInt());
		}
		else if (name == StringTable.cgza(1247295754))
		{
			list.fgjr(value.ParseInt());
		}
		else
		{
			bjof(value);
		}
	}

	internal override ChildHandler GetChildVisitor(ChildContext context)
	{
		switch (context.ebmc())
		{
			case CompatMode.List:
				return this;
			case CompatMode.ListLevel:
				return new ListItemVisitor(bjod, list);
			default:
				return null;
		}
	}
}
