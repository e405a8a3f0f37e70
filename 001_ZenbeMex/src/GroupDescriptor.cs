/*
 * Groups paragraph bounds for a page layout. It holds a required owner, a depth number, a list of
 * items and two initially empty collections, extras and tags.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class GroupDescriptor
{
	private PageLayout2 context;
	private int argumentsCount;
	private IList<ParagraphBoundsGroup> arguments;
	private ICollection<ParagraphBoundsGroup> fieldResult;
	private ICollection<ILayoutItem> shapes;

	public GroupDescriptor(PageLayout2 context, int argCount = 0, IEnumerable<ParagraphBoundsGroup> arguments = null)
	{
		// A null owner throws ArgumentNullException; the setters accept any value.
		SetOwner(context ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077001072)));
		SetDepth(argCount);
		// ToList copies the passed sequence, so later changes to the caller's sequence are not
		// seen.
		SetItems(arguments != null ? arguments.ToList() : new List<ParagraphBoundsGroup>());

		SetExtras(new List<ParagraphBoundsGroup>());
		SetTags(new List<ILayoutItem>());
	}

	public PageLayout2 GetOwner()
	{
		return context;
	}

	public void SetOwner(PageLayout2 value)
	{
		context = value;
	}
	public int GetDepth()
	{
		return argumentsCount;
	}

	public void SetDepth(int value)
	{
		argumentsCount = value;
	}

	public IList<ParagraphBoundsGroup> GetItems()
	{
		return arguments;
	}
	public void SetItems(IList<ParagraphBoundsGroup> value)
	{
		arguments = value;
	}
	public ICollection<ParagraphBoundsGroup> GetExtras()
	{
		return fieldResult;
	}

	public void SetExtras(ICollection<ParagraphBoundsGroup> value)
	{
		fieldResult = value;
	}

	public ICollection<ILayoutItem> GetTags()
	{
		return shapes;
	}

	public void SetTags(ICollection<ILayoutItem> value)
	{
		shapes = value;
	}

	public bool IsEmpty()
	{
		// Owner and depth are ignored; the descriptor is empty only when all three collections are
		// empty. A collection set to null makes Any throw.
		return !GetItems().Any() && !GetExtras().Any() && !GetTags().Any();
	}
}
