/*
 * Base for item collections that keep their items in a private list and leave rectangle queries to
 * subclasses. The second constructor fills the list by handing items and rectangles to aggl. The
 * static Wrap overloads choose a wrapper type by the kind of the second argument, projecting each
 * query or node to its bmzx, or each rect source to ywy or asdo.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal abstract class AbstractShapeSet : ItemBase<Item2>, IItemSource, IItemCollection2<Item2>
{
	private readonly List<Item2> items;

	/// <summary>
	/// Returns the live list itself, not a copy, so later additions show through.
	/// </summary>
	public new IReadOnlyCollection<Item2> Snapshot()
	{
		return ItemList();
	}

	protected List<Item2> ItemList()
	{
		return items;
	}

	public abstract IReadOnlyCollection<Item2> Query(RectangleF d);

	protected AbstractShapeSet()
	{
		items = new List<Item2>();
	}

	protected AbstractShapeSet(IEnumerable<Item2> d, IEnumerable<RectangleF> e)
		: this()
	{
		aggl(d, e);
	}

	internal static IItemSource Wrap(IEnumerable<Item2> d, TextLineGrouper e)
	{
		return new hwb(d, e);
	}

	internal static IItemSource Wrap(IEnumerable<Item2> d, IEnumerable<ItemQuery> e)
	{
		return new xtc(d, e.Select((ItemQuery s) => s.bmzx));
	}

	internal static IItemSource Wrap<T>(IEnumerable<Item2> d, IEnumerable<RectSource<T>> e)
	{
		return new xtc(d, e.Select((RectSource<T> s) => s.ywy()));
	}

	internal static IItemSource WrapSingle<T>(IEnumerable<Item2> d, RectSource<T> e)
	{
		return new awt(d, e.yxc().Select((RectItem<T> s) => s.asdo()));
	}

	internal static IItemSource Wrap(IEnumerable<Item2> d, IEnumerable<NodeRef> e)
	{
		return new ufs(d, e.Select((NodeRef s) => s.bmzx));
	}

	internal static IItemSource Wrap(IEnumerable<Item2> d, IEnumerable<TextLineGrouper> e)
	{
		return new ljf(d, e);
	}

	protected void AddItem(RectangleF d, Item2 e)
	{
		dqxa(dqww(), d, e);
	}
}
