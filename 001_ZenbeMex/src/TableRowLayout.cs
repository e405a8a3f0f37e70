/*
 * Lays out this node's content, then repositions it against its PageNode container, looping until
 * no pass asks for another run. Top, index and the stored value use int.MinValue to mean unset,
 * and a layout limit of 1073741823 means unlimited. In compatible mode, start and end borders
 * whose heights together exceed the header plus footer space get height limits. Their anchored
 * floats are then removed and their children invalidated, which forces further passes.
 */
using System;
using ZenbeMex.XAttr;

internal sealed class TableRowLayout : LayoutNode
{
	/// <summary>
	/// A clone created on demand by EnsureParent. LayoutRows marks it laid out together with this
	/// node.
	/// </summary>
	private TableRowLayout parent;

	private int layoutLimit;

	/// <summary>
	/// A single slot shared by the bound and pending stores, so a later store overwrites an earlier
	/// one; int.MinValue means empty.
	/// </summary>
	private int storedValue;

	internal TableRowLayout()
	{
		ResetState();
	}

	internal override LayoutElementKinds GetKind()
	{
		return LayoutElementKinds.HeaderFooter;
	}

	/// <summary>
	/// Falls back to the story container's section. GetTable casts this result to PageNode.
	/// </summary>
	internal override CellItem GetContainer()
	{
		CellItem container = base.GetContainer();
		if (container == null)
		{
			container = GetStoryContainer().GetSection();
		}
		return container;
	}

	/// <summary>
	/// Flags are propagated only when the base rejects them.
	/// </summary>
	internal override bool TryAccept(ChangeFlags arg)
	{
		if (base.TryAccept(arg))
		{
			return true;
		}
		FlagPropagator.PropagateFlags(arg, this);
		return false;
	}

	/// <summary>
	/// Pass numbers start at 1. shrinkPass is the pass from which shrinking runs even when the top
	/// is not yet aligned. lastAdjustPass is the last pass on which compatible mode may snap the
	/// top back to the bottom limit.
	/// </summary>
	internal void LayoutRows()
	{
		PrepareLayout();
		bool compatible = GetTable().GetSettings().IsCompatible();
		int baseOffset = GetTable().BaseOffset();
		PageSetupData pageSetup = GetBounds().GetPageSetup();
		LayoutCursor2 cursor = new LayoutCursor2();
		int pass = 0;
		int lastAdjustPass = 2;
		int shrinkPass = 0;
		bool repeat;
		do
		{
			ResetLayout();
			// This position is captured before the content is laid out, so the later relayout
			// checks compare against the value at the start of the pass.
			int id = (IsInTable() ? GetTable().StartPosition() : GetTable().EndPosition());
			LayoutContent(cursor);
			pass++;
			repeat = false;
			int previousHeight = Height();
			SetIndex(GetContentBottom());
			if (IsInTable())
			{
				// The bound value is stored only on the first pass that finds the slot empty.
				if (!HasPendingValue())
				{
					StoreBoundValue(Top() + Height());
				}
				if (GetTable().EndBorder() == null)
				{
					repeat = ShrinkToFit();
				}
				repeat = repeat || RelayoutSelf(id);
				// Jumps straight to the loop test, skipping the alignment logic below.
				continue;
			}
			// For example, a bottom margin of 1440, a gutter of 0 and a height of 500 give 940. A
			// negative result clamps to 0.
			int bottomLimit = Math.Max(0, pageSetup.BottomMargin() - pageSetup.Gutter() - Height());
			int align;
			if (pass == 1)
			{
				align = bottomLimit;
				// With anchored floats, there are three cases. A top already at the start position
				// allows only one adjust pass. A bottom limit above the start position aligns to
				// the start position. Otherwise shrinking waits until pass 2.
				if (compatible && HasAnchoredFloats())
				{
					if (Top() == GetTable().StartPosition())
					{
						lastAdjustPass = 1;
						shrinkPass = 1;
					}
					else if (bottomLimit < GetTable().StartPosition())
					{
						align = GetTable().StartPosition();
						shrinkPass = 3;
					}
					else
					{
						shrinkPass = 2;
					}
				}
				else
				{
					shrinkPass = 1;
				}
				StorePendingValue(align);
			}
			else
			{
				align = Top();
				if (compatible && pass <= lastAdjustPass && (IsLimited() ? previousHeight != Height() : Top() < baseOffset))
				{
					align = bottomLimit;
				}
			}
			// After a successful shrink, the top is taken from the stored slot and one more snap
			// pass is allowed.
			if (Top() == align || pass >= shrinkPass)
			{
				repeat = ShrinkToFit();
				if (repeat)
				{
					align = TakeBoundValue();
					lastAdjustPass = pass + 1;
				}
			}
			// MoveTo is skipped once a repeat is already requested. The top is still set to the
			// aligned value on every pass.
			repeat = repeat || MoveTo(align, id);
			SetTop(align);
		}
		while (repeat);
		LayoutHelper.Update(this);
		SetLaidOut(true);
		if (GetParent() != null)
		{
			GetParent().SetLaidOut(true);
		}
	}

	/// <summary>
	/// The unset top lets PrepareLayout seed it on the first layout.
	/// </summary>
	internal void ResetState()
	{
		SetTop(int.MinValue);
		SetIndex(int.MinValue);
		SetStoredValue(int.MinValue);
		SetLayoutLimit(1073741823);
	}

	/// <summary>
	/// Reads FooterDistance or PageWidth depending on IsInTable. InitLayoutLimit uses the answer to
	/// choose its factor.
	/// </summary>
	internal bool HasNegativeSpace()
	{
		PageSetupData pageSetup = GetTable().GetMarker().GetPageSetup();
		int distance = (IsInTable() ? pageSetup.FooterDistance() : pageSetup.PageWidth());
		return distance < 0;
	}

	internal bool HasUnfinishedNext()
	{
		if (GetParent() == null)
		{
			return false;
		}
		return !GetParent().IsLaidOut();
	}

	/// <summary>
	/// Returns false for nodes outside a row. Otherwise it returns true when the row is not the
	/// table's start border (or end border, when not IsInTable).
	/// </summary>
	internal static bool IsLastInRow(StyledNode bookmark)
	{
		if (!(bookmark.GetContainer() is TableRowLayout row))
		{
			return false;
		}
		return (row.IsInTable() ? row.GetTable().StartBorder() : row.GetTable().EndBorder()) != row;
	}

	/// <summary>
	/// Returns false without work when the position is unchanged or there is no start border. A
	/// successful update marks this node for layout again.
	/// </summary>
	internal bool TryRelocate(int newCumHeight)
	{
		if (GetTable().StartPosition() == newCumHeight)
		{
			return false;
		}
		if (GetTable().StartBorder() == null)
		{
			return false;
		}
		bool result = LayoutHelper.Update(GetTable().StartBorder(), this);
		if (result)
		{
			SetLaidOut(false);
		}
		return result;
	}

	internal override void ResetPending()
	{
	}

	internal bool IsInTable()
	{
		return GetStoryContainer().IsHeaderFooterStory();
	}

	internal PageNode GetTable()
	{
		return (PageNode)GetContainer();
	}

	internal bool HasPendingValue()
	{
		return GetStoredValue() != int.MinValue;
	}

	internal int GetPendingValue()
	{
		return GetStoredValue();
	}

	private void StoreBoundValue(int toc)
	{
		SetStoredValue(toc);
	}

	/// <summary>
	/// Reads the shared slot without clearing it.
	/// </summary>
	internal int TakeBoundValue()
	{
		return GetStoredValue();
	}

	private void StorePendingValue(int floating)
	{
		SetStoredValue(floating);
	}

	internal void EnsureParent()
	{
		if (GetParent() == null)
		{
			SetParent((TableRowLayout)CloneInContainer());
		}
	}

	internal TableRowLayout GetParent()
	{
		return parent;
	}

	private void SetParent(TableRowLayout clone)
	{
		parent = clone;
	}

	internal int GetLayoutLimit()
	{
		return layoutLimit;
	}

	private void SetLayoutLimit(int limit)
	{
		layoutLimit = limit;
	}

	/// <summary>
	/// Keeps calling the cursor with the current limit until it reports no more content.
	/// </summary>
	private void LayoutContent(LayoutCursor2 start)
	{
		bool more;
		do
		{
			more = start.LayoutContainer(this, GetLayoutLimit(), true, false);
		}
		while (more);
	}

	/// <summary>
	/// The top is reset from the page height on every call when IsInTable. Otherwise it is seeded
	/// once, to the larger of the base offset and the start position.
	/// </summary>
	private void PrepareLayout()
	{
		SetLeft(GetTable().LeftOffset);
		System.Drawing.Point extent = GetBounds().GetExtent(FlowDirection.Header, false);
		SetWidthHint(Math.Max(0, extent.Y - extent.X));
		PageSetupData pageSetup = GetBounds().GetPageSetup();
		if (IsInTable())
		{
			SetTop(Math.Max(0, pageSetup.PageHeight()));
		}
		else if (Top() == int.MinValue)
		{
			SetTop(GetTable().BaseOffset());
			SetTop(Math.Max(Top(), GetTable().StartPosition()));
		}
		InitLayoutLimit();
	}

	private bool HasAnchoredFloats()
	{
		foreach (FloatingLayoutBase item in GetTable().HorizontalRanges())
		{
			if (item.GetAnchor().GetStory() == GetStory())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Unplaces only the floats with type id 25604 whose node sits directly in this container.
	/// </summary>
	private void ResetLayout()
	{
		ClearChildren();
		GetEvents().Remove(this);
		foreach (FloatingLayoutBase item in GetTable().HorizontalRanges())
		{
			if (item.GetTypeId() == 25604 && item.GetNode().GetParentContainer() == this)
			{
				item.SetPlaced(false);
			}
		}
	}

	/// <summary>
	/// When there is no end border, any overflow requests a repeat. Otherwise the repeat follows
	/// whether the end border actually became limited.
	/// </summary>
	private bool ShrinkToFit()
	{
		bool result = false;
		if (IsOverflowing())
		{
			TableRowLayout startBorder = GetTable().StartBorder();
			if (startBorder != null)
			{
				startBorder.LimitHeight();
			}
			result = true;
			TableRowLayout endBorder = GetTable().EndBorder();
			if (endBorder != null)
			{
				endBorder.LimitHeight();
				result = endBorder.IsLimited();
			}
		}
		return result;
	}

	/// <summary>
	/// For example, borders of 800 and 600 against a header space of 700 and a footer space of 500
	/// give 1400 &gt; 1200, which is an overflow.
	/// </summary>
	private bool IsOverflowing()
	{
		if (!GetTable().GetSettings().IsCompatible())
		{
			return false;
		}
		TableRowLayout startBorder = GetTable().StartBorder();
		TableRowLayout endBorder = GetTable().EndBorder();
		int startHeight = ((startBorder != null) ? startBorder.Height() : 0);
		int endHeight = ((endBorder != null) ? endBorder.Height() : 0);
		if ((startBorder != null && startBorder.IsLimited()) || (endBorder != null && endBorder.IsLimited()))
		{
			return false;
		}
		BoundsInfo bounds = GetTable().GetMarker();
		int headerSpace = bounds.HeaderSpace();
		int footerSpace = bounds.FooterSpace();
		return startHeight + endHeight > headerSpace + footerSpace;
	}

	/// <summary>
	/// Only a taller node is limited. For example, a height of 900 against a space of 700 sets the
	/// limit to 700.
	/// </summary>
	private void LimitHeight()
	{
		int limit = (IsInTable() ? GetTable().GetMarker().HeaderSpace() : GetTable().GetMarker().FooterSpace());
		if (Height() <= limit)
		{
			return;
		}
		SetLayoutLimit(limit);
		RemoveAnchoredFloats();
		InvalidateAll();
	}

	private void InvalidateAll()
	{
		SetLaidOut(false);
		for (LayoutEntity2 child = FirstChild(); child != null; child = child.NextSibling())
		{
			child.SetLaidOut(false);
		}
	}

	/// <summary>
	/// For example, a table height of 1000 without negative space gives a limit of 500. The cast
	/// truncates fractions.
	/// </summary>
	private void InitLayoutLimit()
	{
		if (!GetSettings().IsCompatible() && GetLayoutLimit() >= 1073741823)
		{
			double factor = (HasNegativeSpace() ? 1.0 : 0.5);
			SetLayoutLimit((int)((double)GetTable().Height() * factor));
		}
	}

	/// <summary>
	/// Only movable floats anchored to this story are removed, and the tracker is flushed once
	/// after the loop.
	/// </summary>
	private void RemoveAnchoredFloats()
	{
		foreach (FloatingLayoutBase item in GetTable().HorizontalRanges())
		{
			if (item.GetAnchor().GetStory() == GetStory() && item.IsMovable())
			{
				GetTable().Tracker().Remove(item, true);
				item.Reset();
			}
		}
		GetTable().Tracker().Flush();
	}

	private bool IsLimited()
	{
		return GetLayoutLimit() < 1073741823;
	}

	private bool RelayoutSelf(int newCumHeight)
	{
		if (GetTable().StartPosition() == newCumHeight)
		{
			return false;
		}
		return LayoutHelper.Update(this, this);
	}

	/// <summary>
	/// Outside compatible mode, the new top is set first and the old top is passed on, and the
	/// method always returns false.
	/// </summary>
	private bool MoveTo(int newFloating, int newOwnHeight)
	{
		bool result = false;
		if (GetSettings().IsCompatible())
		{
			result = ApplyTop(newFloating, newOwnHeight);
		}
		else
		{
			int top = Top();
			SetTop(newFloating);
			ApplyTop(top, newOwnHeight);
		}
		return result;
	}

	/// <summary>
	/// When the end position differs from the argument and the update reaches the start border,
	/// that border is marked for layout again.
	/// </summary>
	private bool ApplyTop(int newFloating, int newOwnHeight)
	{
		if (Top() == newFloating)
		{
			return false;
		}
		if (newOwnHeight != GetTable().EndPosition() && LayoutHelper.Update(this, GetTable().StartBorder()))
		{
			GetTable().StartBorder().SetLaidOut(false);
		}
		bool result = LayoutHelper.Update(this, this);
		if (result)
		{
			InvalidateAll();
		}
		return result;
	}

	private BoundsInfo GetBounds()
	{
		return GetStoryContainer().GetLayoutInfo();
	}

	[DisplayName]
	private StoryContainer GetStoryContainer()
	{
		return (StoryContainer)GetStory();
	}

	/// <summary>
	/// Returns the last child's bottom clamped at 0, or 0 when there are no children.
	/// </summary>
	private int GetContentBottom()
	{
		int result = 0;
		LayoutEntity2 last = LastChild();
		if (last != null)
		{
			result = Math.Max(0, last.Bottom());
		}
		return result;
	}

	private int GetStoredValue()
	{
		return storedValue;
	}

	private void SetStoredValue(int tempValue)
	{
		storedValue = tempValue;
	}
}
