/*
 * Models one column in a group of sibling columns and the group-level queries over it. Every
 * column in a group stores the head column in group, and columns are chained through NextColumn
 * and PreviousColumn, which map crosswise onto the base class's PreviousLink and NextLink. Most
 * group queries start at Group() and walk NextColumn while column.Group() == Group(). GetMarker()
 * is the owning BoundsInfo, which supplies column count, widths and spacing and links to
 * neighbouring sections; Story() is the containing PageNode. LayoutColumns positions a group,
 * SplitColumns creates a new group, and MoveContentTo swaps content into another column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.XAttr;

internal sealed class LayoutColumn : LayoutNode, IPropertyHolder
{
	private bool needsLayout;
	private bool isMeasured;
	private XfdHolder shading;
	private EndnoteBlock endnote;
	private Attribute2 footnote;
	/// <summary>
	/// Cached height; int.MinValue means not yet computed, and Height() then fills it from the last
	/// child.
	/// </summary>
	private int height;
	/// <summary>
	/// Head column of this column's group; CreateColumns makes the head point to itself, which
	/// IsGroupHead tests.
	/// </summary>
	[Link]
	private LayoutColumn group;
	/// <summary>
	/// Marks a column that continues the previous group; LayoutColumns copies geometry from the
	/// preceding group for such columns.
	/// </summary>
	private bool isBroken;

	public LayoutColumn()
	{
	}

	internal override LayoutElementKinds NodeKind()
	{
		return LayoutElementKinds.Column;
	}

	internal override XfdHolder Shading()
	{
		if (shading == null)
		{
			shading = new XfdHolder(this);
		}
		return shading;
	}

	internal override void SetShading(XfdHolder value)
	{
		shading = value;
	}

	internal bool NeedsLayout()
	{
		return needsLayout;
	}

	internal void SetNeedsLayout(bool value)
	{
		needsLayout = value;
	}

	internal override int Height()
	{
		// Non-primary columns report zero height and leave the cache untouched.
		if (!IsPrimary())
		{
			return 0;
		}
		if (height == int.MinValue)
		{
			LayoutEntity2 last = ahvh();
			// Example: a last child with Top 100, Height 40 and TrailingSpace 55 gives a cached
			// height of 155.
			height = last == null ? 0 : last.Top() + Math.Max(last.Height(), last.TrailingSpace());
		}
		return height;
	}

	internal override void SetHeight(int value)
	{
		height = value;
	}

	internal override int TrailingSpace()
	{
		if (ezit())
		{
			return 0;
		}
		LayoutEntity2 last = ahvh();
		// A trailing line whose dhfw() is true and dhft() false is skipped in favour of its
		// previous sibling; if that line is also the first child (eziq()), the result is 0.
		if (last != null && last.Kind() == LayoutElementKinds.Line)
		{
			LayoutNode2 line = (LayoutNode2)last;
			if (line.dhfw() && !line.dhft())
			{
				if (last == eziq())
				{
					return 0;
				}
				last = ahve(last.PreviousSibling());
			}
		}
		if (last != null)
		{
			return last.Top() + last.TrailingSpace();
		}
		return 0;
	}

	internal override CellItem SplitColumns()
	{
		// FindGroupStart walks NextColumn until IsGroupEnd, so previous begins at the last column
		// of this group, and each new column is passed to yfb after the one before it.
		LayoutColumn previous = FindGroupStart();
		LayoutColumn[] columns = CreateColumns();
		for (int i = 0; i < columns.Length; i++)
		{
			GetMarker().yfb(previous, null, columns[i], true);
			previous = columns[i];
		}
		return NextLayoutEntry(false);
	}

	internal override void MoveContentTo(LayoutEntity2 entity, CellItem target)
	{
		if (target == this)
		{
			return;
		}
		// A null target makes a new group, and its first column is used as the target.
		if (target == null)
		{
			target = SplitColumns();
		}
		LayoutColumn targetColumn = (LayoutColumn)target;
		LayoutHelper.cvnz(targetColumn);
		// Pairs that NodeRelinker.IsAdjustable rejects fall back to the base move.
		if (!NodeRelinker.IsAdjustable(this, targetColumn))
		{
			base.MoveContentTo(entity, target);
			return;
		}
		int rowValue = 0;
		// The row's docc() is recorded before the move so that a change can be flagged as Moved
		// afterwards.
		if (entity.Kind() == LayoutElementKinds.Row)
		{
			rowValue = ((ParagraphNode3)entity).docc();
		}
		// Children returned by ezil(null, entity) are reparented to this column after the swap,
		// and the last of them becomes this column's ezit value; an empty list also clears ezir.
		List<LayoutEntity2> moved = ezil(null, entity);
		NodeRelinker.SwapContents(this, target);
		for (int i = 0; i < moved.Count; i++)
		{
			moved[i].SetContainer(this);
		}
		// Runs on both columns so each footnote and endnote names its current holder as container.
		RelinkNotes();
		targetColumn.RelinkNotes();
		target.ezir(entity);
		target.ezit(ezis());
		StyledNode lastMoved = moved.Count <= 0 ? null : (StyledNode)moved[moved.Count - 1];
		ezit(lastMoved);
		if (lastMoved == null)
		{
			ezir(null);
		}
		FlagPropagator.MarkChain(entity);
		if (entity.Kind() == LayoutElementKinds.Row && rowValue != ((ParagraphNode3)entity).docc())
		{
			entity.SetFlag(ChangeFlags.Moved);
		}
		// When every column in the group has ezit() true and no footnote or endnote, this column
		// detaches itself.
		if (HasNoNotes())
		{
			Detach();
		}
	}

	private void RelinkNotes()
	{
		if (Header() != null)
		{
			Header().SetContainer(this);
		}
		if (Descriptor() != null)
		{
			Descriptor().SetContainer(this);
		}
	}

	/// <summary>
	/// When the base does not consume the flags, Children changes go to the footnote and endnote,
	/// and this column and every later column across sections lose the broken flag.
	/// </summary>
	internal override bool ApplyFlags(ChangeFlags flags)
	{
		if (base.ApplyFlags(flags))
		{
			return true;
		}
		if ((flags & ChangeFlags.Children) != 0)
		{
			if (Header() != null)
			{
				Header().SetFlag(flags);
			}
			if (Descriptor() != null)
			{
				Descriptor().SetFlag(flags);
			}
		}
		ClearBrokenFrom(this);
		return false;
	}

	internal void LayoutColumns()
	{
		Point origin = GetMarker().cbqv(FlowDirection.Vertical, Story().IsOddNumbered());
		int left = origin.X;
		LayoutColumn first = this;
		int columnIndex = 0;
		int top;
		// Top comes from three cases. The story's first group uses the story start. A broken group
		// copies left, width and top column by column from the previous group. Any other group
		// uses the lowest Bottom() over earlier groups, walking back past broken ones.
		if (IsStoryStart())
		{
			top = Story().StartPosition();
		}
		else if (IsBroken())
		{
			LayoutColumn previous = PreviousLayoutEntry(true);
			top = previous.Top();
			int available = Story().EndPosition() - top;
			LayoutColumn column = this;
			// columnIndex counts the copied columns so that the loop below continues with the
			// matching width and spacing entries; SetIndex receives the space from top to the
			// story end.
			do
			{
				column.SetLeft(previous.Left());
				column.SetWidthHint(previous.Width());
				column.efms(top);
				column.SetIndex(available);
				previous = previous.NextColumn();
				left = previous.Left();
				columnIndex++;
				column = column.NextColumn();
			}
			while (column.IsBroken());
			first = column;
		}
		else
		{
			top = 0;
			LayoutColumn head = this;
			do
			{
				head = head.PreviousLayoutEntry(true);
				for (LayoutColumn column = head; column != null; column = column.NextColumn())
				{
					top = Math.Max(top, column.Bottom());
				}
			}
			while (head.IsBroken());
		}
		// Example: story end 700 and top 250 give 450; a negative difference becomes 0.
		int remaining = Math.Max(0, Story().EndPosition() - top);
		int index = columnIndex;
		int[] widths = GetMarker().cbrc().cmit();
		int x = left;
		for (LayoutColumn column = first; column != null && column.Group() == Group(); column = column.NextColumn())
		{
			column.SetLeft(x);
			column.SetWidthHint(widths[index]);
			column.efms(top);
			column.SetIndex(remaining);
			// A column whose Right() is 300, with spacing 20 at this index, puts the next column
			// at 320.
			x = column.Right() + GetMarker().cbrc().cmis()[index];
			// With column balancing on, OffsetCalculator3 recomputes the left edge from the
			// origin, overriding x.
			if (UsesColumnBalancing())
			{
				column.SetLeft(OffsetCalculator3.ComputeOffset(column, origin.X, origin.Y));
			}
			index++;
		}
	}

	/// <summary>
	/// Skips past the columns of this group. With acrossSections, a null result continues to the
	/// cbqy() column of the first BoundsInfo reached through cbra() that has one. A column without
	/// a Story is skipped by recursing from it.
	/// </summary>
	internal LayoutColumn NextLayoutEntry(bool acrossSections)
	{
		LayoutColumn column = this;
		while (column != null && column.Group() == Group())
		{
			column = column.NextColumn();
		}
		if (column == null && acrossSections)
		{
			BoundsInfo bounds = GetMarker().cbra();
			while (bounds != null && bounds.cbqy() == null)
			{
				bounds = bounds.cbra();
			}
			if (bounds != null)
			{
				column = bounds.cbqy();
			}
		}
		if (column != null && column.Story() == null)
		{
			return column.NextLayoutEntry(acrossSections);
		}
		return column;
	}

	/// <summary>
	/// Walks back from the column before this group's head until a column is its own group head,
	/// and returns that head of the earlier group. Across sections, it takes the group of the first
	/// cbqz() reached through cbrb(), and columns without a Story are skipped by recursing.
	/// </summary>
	internal LayoutColumn PreviousLayoutEntry(bool acrossSections)
	{
		LayoutColumn column = Group().PreviousColumn();
		while (column != null && column != column.Group())
		{
			column = column.PreviousColumn();
		}
		if (column == null && acrossSections && GetMarker().cbrb() != null)
		{
			BoundsInfo bounds = GetMarker().cbrb();
			while (bounds != null && bounds.cbqz() == null)
			{
				bounds = bounds.cbrb();
			}
			if (bounds != null)
			{
				column = bounds.cbqz().Group();
			}
		}
		if (column != null && column.Story() == null)
		{
			return column.PreviousLayoutEntry(acrossSections);
		}
		return column;
	}

	internal LayoutColumn Group()
	{
		return group;
	}

	internal void SetGroup(LayoutColumn value)
	{
		group = value;
	}

	/// <summary>
	/// The link mapping is crosswise: NextColumn reads PreviousLink() and PreviousColumn reads
	/// NextLink(), and every group walk in this class depends on that.
	/// </summary>
	[DisplayName]
	internal LayoutColumn NextColumn()
	{
		return (LayoutColumn)PreviousLink();
	}

	[DisplayName]
	internal LayoutColumn PreviousColumn()
	{
		return (LayoutColumn)NextLink();
	}

	[DisplayName]
	public BoundsInfo GetMarker()
	{
		return (BoundsInfo)GetSpanParent();
	}

	[DisplayName]
	internal PageNode Story()
	{
		return (PageNode)GetContainer();
	}

	internal bool IsGroupEnd()
	{
		return NextColumn() == null || NextColumn().Group() != Group();
	}

	internal bool IsGroupStart()
	{
		return PreviousColumn() == null || PreviousColumn().Group() != Group();
	}

	internal bool IsGroupHead()
	{
		return Group() == this;
	}

	internal bool IsStoryTail()
	{
		return this == Story().FirstSegment();
	}

	internal void SetGroupWidth(int value)
	{
		for (LayoutColumn column = Group(); column != null && column.Group() == Group(); column = column.NextColumn())
		{
			column.SetIndex(value);
		}
	}

	/// <summary>
	/// Counts steps from the group head, so this column must be reachable from its head; the third
	/// column of a group returns 2.
	/// </summary>
	internal int IndexInGroup()
	{
		LayoutColumn column = Group();
		int index = 0;
		while (true)
		{
			if (this == column)
			{
				return index;
			}
			column = column.NextColumn();
			index++;
		}
	}

	/// <summary>
	/// Counts this group and each earlier group head across sections until a column reports
	/// IsEndMarker or the chain ends.
	/// </summary>
	internal int CountContinuations()
	{
		int count = 0;
		for (LayoutColumn column = Group(); column != null && !column.IsEndMarker(); column = column.PreviousLayoutEntry(true))
		{
			count++;
		}
		return count;
	}

	internal bool IsFirstInSection()
	{
		return GetMarker().cbqz().Group() == Group();
	}

	internal bool IsLastInSection()
	{
		return GetMarker().cbqy().Group() == Group();
	}

	/// <summary>
	/// True only for the section's first group when the BoundsInfo from cbra() has cbqv() set and
	/// starts as Continuous.
	/// </summary>
	internal bool IsContinuousStart()
	{
		BoundsInfo previous = GetMarker().cbra();
		return IsFirstInSection() && previous != null && previous.cbqv() && previous.cbrc().cmie() == ZenbeMex.SectionStart.Continuous;
	}

	/// <summary>
	/// False when BodyHelper.eecm accepts the parent, when footnotes are not BottomOfPage, when the
	/// group has no footnote, or when aqwz().dejv().eeee() holds in a one-column section.
	/// </summary>
	internal bool UsesBottomFootnotes()
	{
		if (BodyHelper.eecm(GetSpanParent()))
		{
			return false;
		}
		if (GetMarker().cbrc().cmjm() != ZenbeMex.Notes.FootnotePosition.BottomOfPage)
		{
			return false;
		}
		if (!HasFootnote())
		{
			return false;
		}
		if (aqwz().dejv().eeee() && GetMarker().cbrc().cmip() == 1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only for a continuous start: the first column whose ezit() is false and whose ezis() is a
	/// line decides, but only if its dhfp kind passes awqm (true) or awqw (false); otherwise the
	/// scan goes on.
	/// </summary>
	internal bool ContinuesWithSeparator()
	{
		if (IsContinuousStart())
		{
			for (LayoutColumn column = Group(); column != null && column.Group() == Group(); column = column.NextColumn())
			{
				if (!column.ezit() && column.ezis().Kind() == LayoutElementKinds.Line)
				{
					LayoutEntity entity = ((LayoutNode2)column.ezis()).dhfp();
					if (CharWidths.awqm(entity.EntityKind))
					{
						return true;
					}
					if (CharWidths.awqw(entity.EntityKind))
					{
						return false;
					}
				}
			}
		}
		return false;
	}

	internal bool IsStoryStart()
	{
		return Story().StartSegment() == Group();
	}

	internal bool IsStoryFinish()
	{
		return Story().LastRootSegment() == Group();
	}

	internal bool HasNoContent()
	{
		for (LayoutColumn column = Group(); column != null && column.Group() == Group(); column = column.NextColumn())
		{
			if (column.eziq() != null || column.ezis() != null)
			{
				return false;
			}
		}
		return true;
	}

	internal bool HasNoNotes()
	{
		for (LayoutColumn column = Group(); column != null && column.Group() == Group(); column = column.NextColumn())
		{
			if (!column.ezit())
			{
				return false;
			}
			if (column.Header() != null)
			{
				return false;
			}
			if (column.Descriptor() != null)
			{
				return false;
			}
		}
		return true;
	}

	internal bool HasFootnote()
	{
		for (LayoutColumn column = Group(); column != null && column.Group() == Group(); column = column.NextColumn())
		{
			if (column.Header() != null)
			{
				return true;
			}
		}
		return false;
	}

	internal IList<LayoutColumn> GetGroupColumns()
	{
		List<LayoutColumn> columns = new List<LayoutColumn>();
		for (LayoutColumn column = Group(); column != null && column.Group() == Group(); column = column.NextColumn())
		{
			columns.Add(column);
		}
		return columns;
	}

	/// <summary>
	/// True if any column in the group, or its footnote or endnote, is not primary.
	/// </summary>
	internal bool NeedsMeasure()
	{
		for (LayoutColumn column = Group(); column != null && column.Group() == Group(); column = column.NextColumn())
		{
			if (!column.IsPrimary() || (column.Header() != null && !column.Header().IsPrimary() || column.Descriptor() != null && !column.Descriptor().IsPrimary()))
			{
				return true;
			}
		}
		return false;
	}

	internal LayoutColumn FindGroupStart()
	{
		LayoutColumn column = this;
		while (column != null && !column.IsGroupEnd())
		{
			column = column.NextColumn();
		}
		return column;
	}

	public Attribute2 Header()
	{
		return footnote;
	}

	/// <summary>
	/// The old footnote's container is cleared before the new one is claimed, so a replaced item
	/// never still points at this column; SetEndnote follows the same order.
	/// </summary>
	public void SetFootnote(Attribute2 value)
	{
		if (footnote != null)
		{
			footnote.SetContainer(null);
		}
		if (value != null)
		{
			value.SetContainer(this);
		}
		footnote = value;
	}

	public EndnoteBlock Descriptor()
	{
		return endnote;
	}

	public void SetEndnote(EndnoteBlock value)
	{
		if (endnote != null)
		{
			endnote.SetContainer(null);
		}
		if (value != null)
		{
			value.SetContainer(this);
		}
		endnote = value;
	}

	/// <summary>
	/// Prefers PreviousColumn and falls back to the cbqz() column of the BoundsInfo reached through
	/// cbrb(); PreviousAcrossSections mirrors this with NextColumn, cbra() and cbqy().
	/// </summary>
	internal LayoutColumn NextAcrossSections()
	{
		if (PreviousColumn() != null)
		{
			return PreviousColumn();
		}
		if (GetMarker().cbrb() != null)
		{
			return GetMarker().cbrb().cbqz();
		}
		return null;
	}

	internal LayoutColumn PreviousAcrossSections()
	{
		if (NextColumn() != null)
		{
			return NextColumn();
		}
		if (GetMarker().cbra() != null)
		{
			return GetMarker().cbra().cbqy();
		}
		return null;
	}

	/// <summary>
	/// Makes cmip() columns that all name columns[0] as head but are not linked to each other; a
	/// count of 0 gives an empty array.
	/// </summary>
	internal LayoutColumn[] CreateColumns()
	{
		LayoutColumn[] columns = new LayoutColumn[GetMarker().cbrc().cmip()];
		for (int i = 0; i < columns.Length; i++)
		{
			columns[i] = new LayoutColumn();
			columns[i].SetGroup(columns[0]);
		}
		return columns;
	}

	/// <summary>
	/// Skips back over columns with ezit() true as far as the group head. The result is true when
	/// the remaining column's last line has a dhfp kind other than 21861 that passes awqx, or when
	/// that line's dhfy() holds.
	/// </summary>
	internal bool HasSeparatorBelow()
	{
		if (IsGroupStart())
		{
			return false;
		}
		LayoutColumn column = PreviousColumn();
		if (column.IsBroken())
		{
			return false;
		}
		while (column.ezit() && !column.IsGroupHead())
		{
			column = column.PreviousColumn();
		}
		if (column.ezit())
		{
			return false;
		}
		if (column.ezis().Kind() != LayoutElementKinds.Line)
		{
			return false;
		}
		LayoutNode2 line = (LayoutNode2)column.ezis();
		return line.dhfp().EntityKind != 21861 && CharWidths.awqx(line.dhfp().EntityKind) || line.dhfy();
	}

	/// <summary>
	/// Walks up the containers: a non-primary container met before the first Column gives false,
	/// and reaching the top gives true.
	/// </summary>
	internal static bool IsInsideColumn(LayoutEntity2 entity)
	{
		for (CellItem container = entity.GetContainer(); container != null; container = container.GetContainer())
		{
			if (container.Kind() == LayoutElementKinds.Column)
			{
				break;
			}
			if (!container.IsPrimary())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Takes the largest last-child Bottom() plus Level() over the group, stepping back one sibling
	/// when the last line's dhfd kind passes awqq. Example: 300 plus 5 and 280 plus 0 give 305.
	/// </summary>
	internal static int MeasureBottom(LayoutColumn column)
	{
		int bottom = 0;
		foreach (LayoutColumn item in column.GetGroupColumns())
		{
			if (!item.ezit())
			{
				LayoutEntity2 last = item.ezis();
				if (last is LayoutNode2 && CharWidths.awqq(((LayoutNode2)last).dhfd().EntityKind))
				{
					last = last.PreviousSibling();
				}
				if (last != null)
				{
					int level = ((StyledNode)last).Level();
					bottom = Math.Max(bottom, last.Bottom() + level);
				}
			}
		}
		return bottom;
	}

	internal bool IsBroken()
	{
		return isBroken;
	}

	internal void SetBroken(bool value)
	{
		isBroken = value;
	}

	internal override bool UsesColumnBalancing()
	{
		return GetMarker().cbrc().cmjz();
	}

	/// <summary>
	/// Returns the first ahvb() found from this column onward while columns stay in the same story,
	/// or null.
	/// </summary>
	internal StyledNode FirstRow()
	{
		StyledNode row = null;
		for (LayoutColumn column = this; column != null && column.Story() == Story(); column = column.NextColumn())
		{
			row = column.ahvb();
			if (row != null)
			{
				break;
			}
		}
		return row;
	}

	/// <summary>
	/// Collects every node a footnote StoryCursor yields until it returns null.
	/// </summary>
	internal List<FootnoteElement2> GetFootnotes()
	{
		List<FootnoteElement2> footnotes = new List<FootnoteElement2>();
		StoryCursor cursor = new StoryCursor(this, ZenbeMex.StoryType.Footnotes, true, null);
		while (true)
		{
			FootnoteElement2 item = cursor.NextNode();
			if (item == null)
			{
				break;
			}
			footnotes.Add(item);
		}
		return footnotes;
	}

	/// <summary>
	/// LayoutLine children resolve to null here; every other child type defers to the base.
	/// </summary>
	internal override LayoutEntity2 ResolveChild(LayoutEntity2 entity, bool value)
	{
		if (entity is LayoutLine)
		{
			return null;
		}
		return base.ResolveChild(entity, value);
	}

	internal bool IsMeasured()
	{
		return isMeasured;
	}

	internal void SetMeasured(bool value)
	{
		isMeasured = value;
	}

	internal void MarkStoryMeasured()
	{
		for (LayoutColumn column = this; column != null && column.Story() == Story(); column = column.NextColumn())
		{
			column.SetMeasured(true);
		}
	}

	/// <summary>
	/// Clears the flag through the whole NextColumn chain from head, then continues from the next
	/// layout entry across sections until none is left.
	/// </summary>
	private static void ClearBrokenFrom(LayoutColumn column)
	{
		LayoutColumn head = column;
		while (head != null)
		{
			LayoutColumn last = null;
			for (LayoutColumn item = head; item != null; item = item.NextColumn())
			{
				item.SetBroken(false);
				last = item;
			}
			head = last.NextLayoutEntry(true);
		}
	}
}
