/// <summary>
/// Layout node with optional style data that decides removal and outline level. CanRemove requires
/// a new story and an active owner. It refuses when this node is the item's anchor and the first
/// item of the first segment of the item's page. It also refuses a merge continuation: the layout
/// is not frozen, the item is this node's container, the parent is this node's page's first
/// segment, the leading item has a merge (rows need one too), this node follows the leading item's
/// anchor, and the page has one horizontal range. Level prefers an explicit value, then the style's
/// outline level unless int.MinValue, then the parent's.
/// </summary>
internal abstract class StyledNode : CellItem
{
	[ZenbeMex.XAttr.LinkAttribute]
	private FloatingLayoutBase styleData;
	protected StyledNode()
	{ }
	internal virtual bool CanRemove(CellItem item)
	{
		if (!StartsNewStory())
		{
			return false;
		}
		if (!GetOwner().IsActive())
		{
			return false;
		}
		if (item != null && object.ReferenceEquals(this, item.GetAnchor()) && object.ReferenceEquals(this, item.AsPage().FirstSegment().GetFirstItem()))
		{
			return false;
		}
		return !IsMergeContinuation(item);
	}
	private bool IsMergeContinuation(CellItem item)
	{
		if (GetLayoutContext().IsFrozen())
		{
			return false;
		}
		if (item == null || !object.ReferenceEquals(item, GetContainer()))
		{
			return false;
		}
		PageNode page = AsPage();
		if (!object.ReferenceEquals(page.FirstSegment(), GetParentContainer()))
		{
			return false;
		}
		StyledNode leading = GetParentContainer().GetLeadingItem();
		if (!TableHelper2.HasMerge(leading))
		{
			return false;
		}
		if (Kind() == LayoutElementKinds.Row && !TableHelper2.HasMerge(this))
		{
			return false;
		}
		if (!object.ReferenceEquals(this, leading.GetStyleData().GetAnchorEntity().NextSibling()))
		{
			return false;
		}
		return page.HorizontalRanges().IsSingle();
	}
	internal LayoutNode GetParentContainer()
	{
		return (LayoutNode)GetContainer();
	}
	internal FloatingLayoutBase GetStyleData()
	{
		return ComputeStyleData();
	}
	internal void SetStyleData(FloatingLayoutBase value)
	{
		styleData = value;
	}
	protected virtual FloatingLayoutBase ComputeStyleData()
	{
		return styleData;
	}
	internal int GetStyleIndex()
	{
		if (GetStyleData() == null)
		{
			return 0;
		}
		return GetStyleData().GetStyle().GetIndex();
	}
	internal override int Level
	{
		get
		{
			if (base.Level != 0)
			{
				return base.Level;
			}
			if (GetStyleData() != null && GetStyleData().GetOutlineLevel() != int.MinValue)
			{
				return GetStyleData().GetOutlineLevel();
			}
			return GetParentContainer().Level;
		}
		set
		{
			base.Level = value;
		}
	}
	internal StyledNode GetPreviousSibling()
	{
		if (PreviousLink() != null)
		{
			return (StyledNode)PreviousLink();
		}
		return ResolvePreviousLink(GetPreviousLink());
	}
	internal StyledNode GetNextSibling()
	{
		if (NextLink() != null)
		{
			return (StyledNode)NextLink();
		}
		return ResolveNextLink(GetNextLink());
	}
	protected virtual CellClone GetPreviousLink()
	{
		return GetCellOwner().GetPrevious();
	}
	protected virtual CellClone GetNextLink()
	{
		return GetCellOwner().GetNext();
	}
	private static StyledNode ResolvePreviousLink(CellClone clone)
	{
		return ResolveLink(clone, true);
	}
	private static StyledNode ResolveNextLink(CellClone clone)
	{
		return ResolveLink(clone, false);
	}
	internal static StyledNode ResolveLink(CellClone clone, bool first)
	{
		if (clone == null)
		{
			return null;
		}
		LayoutEntity2 entity;
		switch (clone.GetNodeKind())
		{
		case NodeKind9.Table:
		{
			TableLayoutNode table = (TableLayoutNode)clone;
			entity = first ? table.GetFirstRow().GetFirstChild() : table.GetLastRow().GetLastChild();
			break;
		}
		case NodeKind9.Row:
		case NodeKind9.Cell:
			entity = first ? clone.GetFirstChild() : clone.GetLastChild();
			break;
		default:
			entity = null;
			break;
		}
		return (StyledNode)entity;
	}
}
