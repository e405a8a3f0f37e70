/*
 * Lays out the children of one container node as a loop over LayoutState3 states, placing floating
 * objects along the way and moving whatever does not fit. LayoutContainer resets all per-run
 * fields in Initialize. Each step then runs SelectNextNode to choose next, LayoutFloatingObjects
 * to place floats met at next, LayoutNextNode to lay next out through the inner LayoutCursor, and
 * HandleBreak to push overflow to another container. The fields current, next and state carry each
 * step's result into the following step, and gridBuilder, when present, records float positions.
 * Once the state is neither Continue nor Restart, FinishLayout runs the final passes.
 */
using System;
using System.Collections.Generic;

internal sealed class LayoutCursor2
{
	/// <summary>
	/// When set, RunFinalPasses skips LayoutPassRunner2.RunLayoutPasses; within this class only
	/// SetSuspended changes it.
	/// </summary>
	private bool isSuspended;

	/// <summary>
	/// Node most recently laid out; null makes the next selection start from the container's first
	/// node.
	/// </summary>
	private StyledNode current;

	/// <summary>
	/// Node handled in the current step; when selection leaves it null, the state becomes
	/// EndOfContent.
	/// </summary>
	private StyledNode next;

	/// <summary>
	/// Set by HandleBreak when the step ended on a break and there was an overflow node to move.
	/// </summary>
	private bool hasPendingWork;

	private LayoutNode container;

	/// <summary>
	/// Captured from the container in Initialize; IsInRange tests candidate nodes against it.
	/// </summary>
	private DocumentPosition startPosition;

	/// <summary>
	/// Offset from the caller, passed to the inner cursor and used as the vertical limit in
	/// overflow and float checks.
	/// </summary>
	private int position;

	/// <summary>
	/// Cache for ComputeEndPosition; int.MinValue marks it as not yet computed, and Initialize
	/// resets it.
	/// </summary>
	private int endPosition;

	private bool isContinuation;

	/// <summary>
	/// True selects nodes forward through NextSibling; false walks backward from the container's
	/// first range.
	/// </summary>
	private bool followSiblings;

	private LayoutState3 state;

	/// <summary>
	/// Null unless the container's aqxa().alxj() test passed; float handling reads and updates it.
	/// </summary>
	private GridBuilder gridBuilder;

	/// <summary>
	/// Reused for every node, so its state reflects only the most recent Begin or Start.
	/// </summary>
	private readonly LayoutCursor cursor = new LayoutCursor();

	public LayoutCursor2()
	{
	}

	/// <summary>
	/// Returns true when the run ended in RelayoutRequired or a final grid check returned true.
	/// Returns false when the run finished or the container lost its parent.
	/// </summary>
	internal bool LayoutContainer(LayoutNode node, int offset, bool continuation, bool siblings)
	{
		return RunLayout(node, offset, continuation, siblings);
	}

	/// <summary>
	/// A pending overflow is not reported while the state is RelayoutRequired.
	/// </summary>
	internal bool HasPendingWork()
	{
		if (state != LayoutState3.RelayoutRequired && hasPendingWork)
		{
			return true;
		}
		return false;
	}

	internal LayoutEntity2 GetCurrentNode()
	{
		return current;
	}

	internal LayoutState3 GetState()
	{
		return state;
	}

	/// <summary>
	/// Computed at most once per run as Top plus agkw of the entity that container.ahve returns for
	/// current. When that entity is a line for which dhfw holds, its previous sibling is used
	/// instead; no entity gives 0.
	/// </summary>
	internal int ComputeEndPosition()
	{
		if (endPosition == int.MinValue)
		{
			LayoutEntity2 entity = container.ahve(current as LayoutEntity2);
			if (entity != null && entity.Kind() == LayoutElementKinds.Line)
			{
				LayoutNode2 line = (LayoutNode2)(object)entity;
				if (line.dhfw())
				{
					entity = container.ahve(line.PreviousSibling());
				}
			}
			endPosition = ((entity != null) ? (entity.Top() + entity.agkw()) : 0);
		}
		return endPosition;
	}

	internal LayoutNode GetContainer()
	{
		return container;
	}

	internal int GetPosition()
	{
		return position;
	}

	/// <summary>
	/// Must run before the loop: setting state to Restart makes the first SelectNextNode clear
	/// current and start from the container's first node.
	/// </summary>
	private void Initialize(LayoutNode node, int offset, bool continuation, bool siblings)
	{
		container = node;
		startPosition = DocumentPosition.Create(container);
		position = offset;
		isContinuation = continuation;
		followSiblings = siblings;
		// The grid builder is only assigned when the aqxa().alxj() test passes. Otherwise it is
		// null, so every use checks it for null first.
		gridBuilder = null;
		if (container.aqxa().alxj())
		{
			// Cells supply their grid through ditl; other containers supply it through their
			// page's cpmr.
			gridBuilder = ((container.Kind() == LayoutElementKinds.Cell) ? ((CellNode)(object)container).ditl() : container.AsPage().cpmr());
		}
		current = null;
		next = null;
		hasPendingWork = false;
		endPosition = int.MinValue;
		state = LayoutState3.Restart;
	}

	private bool RunLayout(LayoutNode node, int offset, bool continuation, bool siblings)
	{
		Initialize(node, offset, continuation, siblings);
		// Each pass runs the four steps in this order, so floats at next are placed before next
		// itself is laid out.
		while (state == LayoutState3.Continue || state == LayoutState3.Restart)
		{
			SelectNextNode();
			LayoutFloatingObjects();
			LayoutNextNode();
			// Relayout ends the run at once, skipping overflow moves and the final passes.
			if (state == LayoutState3.RelayoutRequired)
			{
				return true;
			}
			// A container detached during the step cannot be finished, so the run stops with
			// false.
			if (!container.HasParent())
			{
				return false;
			}
			// When next was detached during the step, the run restarts from the container's first
			// node instead of handling a break.
			if (next != null && !next.HasParent())
			{
				state = LayoutState3.Restart;
				next = null;
			}
			else
			{
				if (HandleBreak())
				{
					return true;
				}
				LayoutEvents.dejw(container, ZenbeMex.Layout.PageLayoutEvent.WatchDog);
			}
		}
		return FinishLayout();
	}

	/// <summary>
	/// Collects floats anchored between the two lines. It walks back with GetPrev from
	/// startLine.dhfd() to the entity before endLine.dhfg(), keeping entities of kind 25604 whose
	/// bfhe result is not null. It runs only when a grid builder exists and its dxxi test is false;
	/// finding no floats gives Continue.
	/// </summary>
	private LayoutState3 CheckLineFloats(LayoutNode2 startLine, LayoutNode2 endLine)
	{
		if (gridBuilder != null && !gridBuilder.dxxi())
		{
			List<drk> list = null;
			for (LayoutEntity stop = endLine.dhfg().GetPrev(), entity = startLine.dhfd(); entity != stop; entity = entity.GetPrev())
			{
				if (entity.EntityKind == 25604)
				{
					drk floating = (drk)FloatingLayoutBase.bfhe((LayoutEntity2)entity);
					if (floating != null)
					{
						if (list == null)
						{
							list = new List<drk>();
						}
						list.Add(floating);
					}
				}
			}
			if (list != null)
			{
				return ProcessFloats(container, list, gridBuilder);
			}
		}
		return LayoutState3.Continue;
	}

	/// <summary>
	/// Consumes consecutive floating objects at next. Each placed float becomes current and
	/// SelectNextNode moves past it, so the loop ends at the first non-floating node, on a break,
	/// or on any state other than Continue.
	/// </summary>
	private void LayoutFloatingObjects()
	{
		if (state != LayoutState3.Continue)
		{
			return;
		}
		while (next != null)
		{
			FloatingLayoutBase floating = NextFloatingObject();
			if (floating == null)
			{
				return;
			}
			// An anchor that can be removed from its container forces a column break before the
			// float.
			if (TryRemoveAnchor(floating))
			{
				return;
			}
			// Read before LayoutFloatingObject, which may reset and re-lay the float, so the check
			// below sees the earlier value.
			bool wasLaidOut = floating.bfhu();
			state = LayoutFloatingObject(container, floating, gridBuilder, GetPosition());
			if (state == LayoutState3.BreakBefore)
			{
				BreakAtFloat(floating);
				return;
			}
			// Applies to floats where bfii holds and bfhg does not, replacing the Restart that
			// LayoutFloatingObject gives such a new float. Paragraph-relative floats break before,
			// and the others continue. A newly laid float is also registered with the grid, and a
			// positive dxxs commits through dxxp and takes the anchor's state.
			if (floating.bfii() && !floating.bfhg())
			{
				if (TryBreakAtParagraphRelative(floating))
				{
					return;
				}
				state = LayoutState3.Continue;
				if (!wasLaidOut)
				{
					gridBuilder.dxxh(floating, false);
					if (gridBuilder.dxxs() > 0)
					{
						gridBuilder.dxxp();
						state = GetStateForAnchor(floating, container.Kind());
					}
				}
			}
			if (state != LayoutState3.Continue)
			{
				return;
			}
			// Continuing from the float's bfhj node makes the next selection move past the float.
			current = (StyledNode)floating.bfhj();
			SelectNextNode();
		}
	}

	/// <summary>
	/// Returns null when next is not floating, and also when a table float must stop this
	/// container. In the table case the state becomes EndOfContent if nothing was laid out yet;
	/// otherwise it becomes BreakAfter with next pointing back at current.
	/// </summary>
	private FloatingLayoutBase NextFloatingObject()
	{
		FloatingLayoutBase floating = FloatingLayoutBase.bfhf(next as LayoutEntity2);
		if (floating == null)
		{
			return null;
		}
		TableFloatLayout tableFloat = floating as TableFloatLayout;
		if (tableFloat != null && (IsInLaterColumn(tableFloat) || IsInSameRow(tableFloat)))
		{
			if (current == null)
			{
				state = LayoutState3.EndOfContent;
			}
			else
			{
				next = current;
				state = LayoutState3.BreakAfter;
			}
			return null;
		}
		// Passes the container to next.egyu before the float is resolved through bfhe.
		next.egyu(container);
		floating = FloatingLayoutBase.bfhe(floating);
		return floating;
	}

	/// <summary>
	/// Returns Continue for unlinked floats. A float not laid out yet is reset and laid out; bfii
	/// floats then restart, and others accepted by the grid are registered, committed and judged by
	/// their anchor. A laid-out wrapping float is reset and then either repositioned or handled by
	/// awle. In a header-footer whose dejv().eeee test fails, a float that IsSplitAllowed at the
	/// container's Top plus offset (for example 100 + 40 = 140) breaks before, overriding the other
	/// results.
	/// </summary>
	private LayoutState3 LayoutFloatingObject(LayoutEntity2 owner, FloatingLayoutBase floating, GridBuilder grid, int offset)
	{
		grid.dxxh().adfc();
		if (floating.IsUnlinked())
		{
			return LayoutState3.Continue;
		}
		LayoutState3 result = LayoutState3.Continue;
		if (!floating.bfhu())
		{
			floating.ResetLayout();
			floating.bfhx();
			if (floating.bfii())
			{
				result = LayoutState3.Restart;
			}
			else if (grid.dxxh(floating))
			{
				grid.dxxh(floating, false);
				grid.dxxp();
				result = GetStateForAnchor(floating, owner.Kind());
			}
		}
		else if (floating.SupportsWrapping())
		{
			floating.ResetLayout();
			if (floating.bfhg())
			{
				result = RepositionFloat(floating, grid);
			}
			else
			{
				floating.awle();
			}
		}
		if (owner.Kind() == LayoutElementKinds.HeaderFooter && !owner.dejv().eeee())
		{
			int limit = GetContainer().Top() + offset;
			if (floating.IsSplitAllowed(limit))
			{
				result = LayoutState3.BreakBefore;
			}
		}
		return result;
	}

	/// <summary>
	/// Tests in order. Floats of kind 25604 continue, and so do floats in a header-footer whose
	/// anchor fails dejv().eeee. In a column, the result is RelayoutRequired when the anchor's
	/// column is not an end marker and ahve finds it under the story's cpmb. Next comes Restart
	/// when ahve finds the anchor under its container's eziq; otherwise Continue.
	/// </summary>
	private static LayoutState3 GetStateForAnchor(FloatingLayoutBase floating, LayoutElementKinds kind)
	{
		if (floating.LayoutKind() == 25604)
		{
			return LayoutState3.Continue;
		}
		StyledNode anchor = floating.bfhi() as StyledNode;
		if (kind == LayoutElementKinds.HeaderFooter && !anchor.dejv().eeee())
		{
			return LayoutState3.Continue;
		}
		if (kind == LayoutElementKinds.Column)
		{
			LayoutColumn column = (LayoutColumn)anchor.GetContainer().FindAncestor(LayoutElementKinds.Column);
			if (!column.IsEndMarker() && LayoutNode.ahve(column.Story().cpmb(), column))
			{
				return LayoutState3.RelayoutRequired;
			}
		}
		if (LayoutNode.ahve(anchor.GetContainer().eziq(), anchor))
		{
			return LayoutState3.Restart;
		}
		return LayoutState3.Continue;
	}

	/// <summary>
	/// Sorts the floats the grid accepts into two groups. Already laid-out floats whose new
	/// rectangle bfhw differs from the old bfhy are queued for moving when the overlap test allows.
	/// New floats are laid out and their overlap recorded. Queued floats are then re-registered;
	/// any change commits the grid with dxxp and picks a state by owner kind, while no change calls
	/// dxxq.
	/// </summary>
	private LayoutState3 ProcessFloats(LayoutEntity2 owner, IList<drk> floats, GridBuilder grid)
	{
		RemoveInactiveFloats(floats);
		TableRowLayout row = null;
		bool changed = false;
		bool blocked = false;
		LayoutState3 result = LayoutState3.Continue;
		List<FloatingLayoutBase> moved = new List<FloatingLayoutBase>();
		// A row is used only for header-footer owners whose dejv().eeee test holds, and it changes
		// the overlap rule below.
		if (owner.Kind() == LayoutElementKinds.HeaderFooter && owner.dejv().eeee())
		{
			row = (TableRowLayout)(object)owner;
		}
		foreach (drk floating in floats)
		{
			bool wasLaidOut = floating.bfhu();
			if (grid.dxxh(floating))
			{
				if (wasLaidOut)
				{
					LayoutRect rect = floating.bfhy();
					if (!floating.bfhw().dwta(rect))
					{
						LayoutEntity2 anchor = floating.bfie();
						gy before = grid.dxxh(rect, anchor, row);
						gy after = grid.dxxh(floating.bfhw(), anchor, row);
						// Without a row, or for floats where bfhp holds, both rectangles must be
						// clear of the grid; inside a row it is enough that neither overlaps.
						if ((row == null || floating.bfhp()) ? (after == gy.None && before == gy.None) : (after != gy.Overlap && before != gy.Overlap))
						{
							moved.Add(floating);
						}
					}
				}
				else
				{
					floating.bfhx();
					LayoutNode2 line = floating.OwnerTable().GetLine();
					// A float that must extend its cell is registered on the line's column and
					// forces RelayoutRequired. The break leaves the loop, so later floats in the
					// list are not examined.
					if (floating.ShouldExtendCell() && !line.dhgc())
					{
						floating.bfig().absi(floating.bfhl());
						GridBuilder.dxxh(line.GetColumn(), (FloatingLayoutBase)floating);
						result = LayoutState3.RelayoutRequired;
						break;
					}
					gy overlap = grid.dxxh(floating.bfhw(), null, row);
					changed |= (overlap != gy.None);
					// Assigned rather than combined, so it reflects the last new float examined.
					blocked = ((gy.Overlap & overlap) != 0);
				}
			}
			else if (!wasLaidOut)
			{
				floating.bfhx();
			}
		}
		foreach (FloatingLayoutBase floating in moved)
		{
			grid.dxxh(floating, true);
			floating.bfhx();
			changed = true;
		}
		if (changed)
		{
			grid.dxxp();
			result = GetStateForKind(owner.Kind(), blocked);
		}
		else
		{
			grid.dxxq();
		}
		return result;
	}

	/// <summary>
	/// Acts only on floats where bfhh holds, bfhp does not, and the rectangle has moved. The float
	/// is re-registered when bfhn fails or its old rectangle clears the grid, and a positive grid
	/// count for its column's group asks for relayout. Otherwise dxxq is called.
	/// </summary>
	private static LayoutState3 RepositionFloat(FloatingLayoutBase floating, GridBuilder grid)
	{
		LayoutState3 result = LayoutState3.Continue;
		if (floating.bfhh() && !floating.bfhp())
		{
			LayoutRect rect = floating.bfhy();
			if (!floating.bfhw().dwta(rect))
			{
				if (!floating.bfhn() || grid.dxxh(rect, floating.bfie(), null) == gy.None)
				{
					grid.dxxh(floating, true);
					floating.bfhx();
					LayoutColumn column = (LayoutColumn)floating.bfhi().FindAncestor(LayoutElementKinds.Column);
					result = ((grid.dxxh(column.Group()) > 0) ? LayoutState3.RelayoutRequired : LayoutState3.Continue);
				}
				else
				{
					grid.dxxq();
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Columns relayout, cells restart, header-footers relayout only when a new float was blocked,
	/// and anything else continues.
	/// </summary>
	private static LayoutState3 GetStateForKind(LayoutElementKinds kind, bool blocked)
	{
		return kind switch
		{
			LayoutElementKinds.Column => LayoutState3.RelayoutRequired, 
			LayoutElementKinds.Cell => LayoutState3.Restart, 
			LayoutElementKinds.HeaderFooter => blocked ? LayoutState3.RelayoutRequired : LayoutState3.Restart, 
			_ => LayoutState3.Continue, 
		};
	}

	private static void RemoveInactiveFloats(IList<drk> floats)
	{
		// Walking backward keeps RemoveAt from shifting the items still to visit; removing index 2
		// and then 1 of three items leaves index 0 in place.
		for (int index = floats.Count - 1; index >= 0; index--)
		{
			FloatingLayoutBase floating = floats[index];
			if (floating == null || floating.IsUnlinked() || !floating.bfhn() || floating.bfho())
			{
				floats.RemoveAt(index);
			}
		}
	}

	/// <summary>
	/// Returns false without touching the state when the anchor cannot be removed; otherwise the
	/// run breaks before the anchor at a column boundary.
	/// </summary>
	private bool TryRemoveAnchor(FloatingLayoutBase floating)
	{
		StyledNode anchor = (StyledNode)floating.bfhi();
		if (!anchor.CanRemove(anchor.GetContainer()))
		{
			return false;
		}
		state = LayoutState3.ColumnBreakBefore;
		BreakAtFloat(floating);
		return true;
	}

	/// <summary>
	/// Sets both current and next to the anchor, so GetOverflowStart takes the anchor as the
	/// overflow start and its previous sibling as current. For column containers the float is also
	/// recorded with GridBuilder.
	/// </summary>
	private void BreakAtFloat(FloatingLayoutBase floating)
	{
		floating.bfig().absi(floating.bfhl());
		if (container.Kind() == LayoutElementKinds.Column)
		{
			GridBuilder.dxxh((LayoutColumn)container, floating);
		}
		current = (StyledNode)floating.bfhi();
		next = current;
	}

	private bool TryBreakAtParagraphRelative(FloatingLayoutBase floating)
	{
		state = ((!floating.IsParagraphRelative) ? LayoutState3.Continue : LayoutState3.BreakBefore);
		if (state == LayoutState3.BreakBefore)
		{
			BreakAtFloat(floating);
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when next sits in a column that follows the container's column within the same story,
	/// found by walking NextColumn. Floats where bfhp holds always give false.
	/// </summary>
	private bool IsInLaterColumn(TableFloatLayout tableFloat)
	{
		if (tableFloat != null && !tableFloat.bfhp())
		{
			LayoutColumn column = (LayoutColumn)container.FindAncestor(LayoutElementKinds.Column);
			LayoutColumn nextColumn = (LayoutColumn)next.FindAncestor(LayoutElementKinds.Column);
			if (nextColumn != null && column.Story() == nextColumn.Story())
			{
				LayoutColumn walker = column;
				do
				{
					walker = walker.NextColumn();
				}
				while (walker != null && walker != nextColumn);
				return walker != null;
			}
		}
		return false;
	}

	/// <summary>
	/// True only when current is a row whose GetSpanParent two levels up matches that of next.
	/// </summary>
	private bool IsInSameRow(TableFloatLayout tableFloat)
	{
		if (tableFloat == null)
		{
			return false;
		}
		if (current == null)
		{
			return false;
		}
		if (current.Kind() == LayoutElementKinds.Row)
		{
			return current.GetSpanParent().GetSpanParent() == next.GetSpanParent().GetSpanParent();
		}
		return false;
	}

	/// <summary>
	/// Lays next out through the inner cursor, advancing the cursor once if it reports pending
	/// work, then adopts the cursor's current node and state.
	/// </summary>
	private void LayoutNextNode()
	{
		if (state != LayoutState3.Continue)
		{
			return;
		}
		next.egyu(container);
		cursor.Begin(next, GetPosition(), isContinuation);
		if (cursor.IsPending())
		{
			cursor.Advance();
		}
		// If laying out detached next, the state is left as it was and RunLayout restarts.
		if (!next.HasParent())
		{
			return;
		}
		current = cursor.GetCurrent();
		// A row the cursor replaced clears next, so HandleBreak skips its float check for this
		// step.
		if (next.Kind() == LayoutElementKinds.Row && current != next)
		{
			next = null;
		}
		state = cursor.GetState();
		switch (state)
		{
		case LayoutState3.BreakBefore:
		case LayoutState3.ColumnBreakBefore:
			// A break before a line moves current to the line's dhex result.
			if (current.Kind() == LayoutElementKinds.Line)
			{
				current = ((LayoutNode2)(object)current).dhex();
			}
			break;
		case LayoutState3.Split:
		case LayoutState3.LineSplit:
			StartFromPrevious();
			break;
		}
	}

	/// <summary>
	/// Restarts the inner cursor on the sibling before the cursor's current node. The offset is
	/// position minus next.Top, clamped at zero: position 300 with Top 250 gives 50, and Top 320
	/// gives 0. A sibling out of range turns the step into BreakAfter.
	/// </summary>
	private void StartFromPrevious()
	{
		StyledNode previous = cursor.GetCurrent().GetPreviousSibling();
		if (!IsInRange(previous))
		{
			state = LayoutState3.BreakAfter;
			return;
		}
		previous.egyu(container);
		int offset = Math.Max(0, GetPosition() - next.Top());
		cursor.Start(previous, offset, isContinuation);
	}

	/// <summary>
	/// Only columns can report grid changes, judged by a positive dxxp result.
	/// </summary>
	private bool HasGridChanges()
	{
		if (container.Kind() != LayoutElementKinds.Column)
		{
			return false;
		}
		return gridBuilder.dxxp() > 0;
	}

	/// <summary>
	/// Gathers floats from the page's cpmh(false) list whose anchor lies within row but is not the
	/// row itself, then processes them as line floats are processed.
	/// </summary>
	private LayoutState3 CheckRowFloats(StyledNode row)
	{
		if (container.Kind() != LayoutElementKinds.Column)
		{
			return LayoutState3.Continue;
		}
		ElementCollection floats = container.AsPage().cpmh(false);
		if (floats == null)
		{
			return LayoutState3.Continue;
		}
		List<drk> list = null;
		foreach (FloatingLayoutBase item in floats)
		{
			if (row.eziw(item.bfhi()) && row != item.bfhi())
			{
				if (list == null)
				{
					list = new List<drk>();
				}
				list.Add((drk)(object)item);
			}
		}
		if (list == null)
		{
			return LayoutState3.Continue;
		}
		return ProcessFloats(container, list, gridBuilder);
	}

	/// <summary>
	/// Returns true when the state is or becomes RelayoutRequired. The overflow start is taken
	/// first because GetOverflowStart also moves current. Float checks then cover next through
	/// current, unless next is itself the overflow start.
	/// </summary>
	private bool HandleBreak()
	{
		if (state == LayoutState3.Restart)
		{
			return false;
		}
		StyledNode overflow = GetOverflowStart();
		if (next != null && next != overflow)
		{
			UpdateStateForFloats(next, current);
			if (state == LayoutState3.RelayoutRequired)
			{
				return true;
			}
		}
		hasPendingWork = (state != LayoutState3.Continue && overflow != null);
		if (hasPendingWork)
		{
			MoveOverflow(overflow);
		}
		return state == LayoutState3.RelayoutRequired;
	}

	/// <summary>
	/// Chooses a target by container kind and passes it to egyv on the node to move. Column breaks
	/// and line splits of non-paragraph content go to the column's next layout entry; other breaks
	/// go to eziu.
	/// </summary>
	private void MoveOverflow(StyledNode overflow)
	{
		CellItem target = null;
		StyledNode moved = overflow;
		switch (container.Kind())
		{
		case LayoutElementKinds.Column:
		case LayoutElementKinds.Cell:
		case LayoutElementKinds.TextBox:
			target = ((state == LayoutState3.ColumnBreakAfter || state == LayoutState3.ColumnBreakBefore || IsLineSplitOfNonParagraph()) ? ((LayoutColumn)container).NextLayoutEntry(false) : container.eziu());
			break;
		case LayoutElementKinds.HeaderFooter:
		{
			TableRowLayout row = (TableRowLayout)container;
			next = null;
			StyledNode start = overflow;
			// A first child without style data whose Bottom lies below position is taken in place
			// of the computed overflow start.
			if (row.ahvb().GetStyleData() == null && row.ahvb().Bottom() > GetPosition())
			{
				start = row.ahvb();
			}
			// Content outside this row ends the run without moving anything.
			if (start.GetParentContainer() != container)
			{
				state = LayoutState3.EndOfContent;
				moved = null;
				break;
			}
			FloatingLayoutBase floating = LayoutHelper.cvoa(start);
			if (floating != null)
			{
				row.GetTable().cpmr().dxxh(floating.bfhl());
			}
			// When the row's dejv().eeee test holds and a float is found, the float's anchor is
			// moved instead and the run asks for relayout; kind 25604 floats move nothing.
			if (floating != null && row.dejv().eeee())
			{
				state = LayoutState3.RelayoutRequired;
				moved = ((floating.LayoutKind() == 25604) ? null : ((StyledNode)floating.bfhi()));
				row.ezil(floating);
			}
			else
			{
				state = LayoutState3.EndOfContent;
			}
			row.EnsureParent();
			target = row.GetParent();
			break;
		}
		case LayoutElementKinds.Note:
		{
			LayerNode layer = (LayerNode)container;
			CellItem parent = layer.GetContainer();
			// Notes overflow into a clone of their parent, and an earlier note sharing that parent
			// is handed to the clone too.
			target = parent.CloneInContainer();
			if (layer.GetPrevious() != null && layer.GetPrevious().GetContainer() == parent)
			{
				layer.GetPrevious().egyv(target);
			}
			break;
		}
		}
		if (moved != null)
		{
			moved.egyv(target);
			MarkMeasuredIfNeeded();
		}
	}

	/// <summary>
	/// Only column breaks in a column container mark the story as measured.
	/// </summary>
	private void MarkMeasuredIfNeeded()
	{
		if (state == LayoutState3.ColumnBreakAfter || state == LayoutState3.ColumnBreakBefore)
		{
			if (container.Kind() != LayoutElementKinds.Column)
			{
				return;
			}
			((LayoutColumn)container).MarkStoryMeasured();
		}
	}

	/// <summary>
	/// Does nothing when the enclosing column's ahvj test holds. Rows relayout when the grid
	/// reports changes and otherwise have their floats checked; lines check the floats between
	/// first and last. Only a result other than Continue replaces the state.
	/// </summary>
	private void UpdateStateForFloats(StyledNode first, StyledNode last)
	{
		LayoutColumn column = (LayoutColumn)container.FindAncestor(LayoutElementKinds.Column);
		if (column != null && column.ahvj())
		{
			return;
		}
		LayoutState3 result = LayoutState3.Continue;
		switch (first.Kind())
		{
		case LayoutElementKinds.Row:
			result = ((!HasGridChanges()) ? CheckRowFloats(first) : LayoutState3.RelayoutRequired);
			break;
		case LayoutElementKinds.Line:
			result = CheckLineFloats((LayoutNode2)first, (LayoutNode2)last);
			break;
		}
		if (result != LayoutState3.Continue)
		{
			state = result;
		}
	}

	/// <summary>
	/// True only for a line split whose line's dhfp entity kind is not 21779.
	/// </summary>
	private bool IsLineSplitOfNonParagraph()
	{
		if (state != LayoutState3.LineSplit)
		{
			return false;
		}
		if (current.Kind() != LayoutElementKinds.Line)
		{
			return false;
		}
		return 21779 != ((LayoutNode2)(object)current).dhfp().EntityKind;
	}

	/// <summary>
	/// Turns Restart into Continue with current cleared, then picks next. With followSiblings set
	/// it moves forward through siblings from ahvb; otherwise it moves backward from the
	/// container's first range through previous siblings. Container kinds not listed throw.
	/// Validation may then clear next, which ends the content.
	/// </summary>
	private void SelectNextNode()
	{
		if (state == LayoutState3.Restart)
		{
			current = null;
			state = LayoutState3.Continue;
		}
		if (followSiblings)
		{
			next = ((current != null) ? ((StyledNode)current.NextSibling()) : container.ahvb());
		}
		else
		{
			switch (container.Kind())
			{
			case LayoutElementKinds.Column:
			case LayoutElementKinds.Cell:
			case LayoutElementKinds.HeaderFooter:
			case LayoutElementKinds.TextBox:
			case LayoutElementKinds.Comment:
			case LayoutElementKinds.NoteSeparator:
			case LayoutElementKinds.Note:
				next = ((current == null) ? ((StyledNode)TableHelper2.FindFirstRange(container)) : current.GetPreviousSibling());
				break;
			default:
				throw new InvalidOperationException();
			}
		}
		ValidateNextNode();
		CheckEndOfContent();
	}

	private void CheckEndOfContent()
	{
		if (next == null)
		{
			state = LayoutState3.EndOfContent;
		}
	}

	/// <summary>
	/// Returns true only when RunFinalPasses does; a detached container or a true ezit test skips
	/// the trimming and formatting.
	/// </summary>
	private bool FinishLayout()
	{
		if (!container.HasParent())
		{
			return false;
		}
		if (RunFinalPasses())
		{
			return true;
		}
		if (container.ezit())
		{
			return false;
		}
		if (container.HasParent())
		{
			LineSpacingLayout.TrimRedundantLine(container);
			if (container.Kind() != LayoutElementKinds.Cell)
			{
				// Comment containers get the last-row height but no child formatting; cells get
				// neither.
				AdjustLastRowHeight();
				if (container.Kind() != LayoutElementKinds.Comment)
				{
					TableLayouter.FormatNodeChildren(container);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Applies only to non-cell containers that report IsEmpty and have a current node. The row is
	/// current itself or, for a line where dhfw holds, the row just before it; its height is set
	/// from position.
	/// </summary>
	private void AdjustLastRowHeight()
	{
		if (container.Kind() == LayoutElementKinds.Cell || !container.IsEmpty() || current == null)
		{
			return;
		}
		ParagraphNode3 row;
		if (current.Kind() != LayoutElementKinds.Row)
		{
			LayoutNode2 line = (LayoutNode2)current;
			if (!line.dhfw())
			{
				return;
			}
			LayoutEntity2 previous = line.PreviousSibling();
			if (previous == null || previous.Kind() != LayoutElementKinds.Row)
			{
				return;
			}
			row = (ParagraphNode3)previous;
		}
		else
		{
			row = (ParagraphNode3)current;
		}
		TableLayouter.ApplyRowHeight(row, GetPosition());
	}

	/// <summary>
	/// Header-footers skip these passes. A true grid check before or after the layout passes
	/// returns true, and the second check runs only when the passes changed container.ezis().
	/// </summary>
	private bool RunFinalPasses()
	{
		if (container.Kind() == LayoutElementKinds.HeaderFooter)
		{
			return false;
		}
		if (gridBuilder != null && gridBuilder.dxxh(container))
		{
			return true;
		}
		if (container.ezit())
		{
			return false;
		}
		current = (StyledNode)container.ezis();
		if (!IsSuspended())
		{
			LayoutPassRunner2.RunLayoutPasses(container, isContinuation);
		}
		if (container.HasParent() && current != container.ezis())
		{
			current = (StyledNode)container.ezis();
			if (gridBuilder != null && gridBuilder.dxxh(container))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps the ending state to the first node that did not fit, adjusting current as a side
	/// effect. EndOfContent takes the node after current, or eziq when nothing was laid out, and
	/// breaks after take the node after current. Splits advance current to its next sibling,
	/// restart the cursor there at int.MaxValue when it is not primary, and take the node after it.
	/// Breaks before take current and step current back.
	/// </summary>
	private StyledNode GetOverflowStart()
	{
		LayoutEntity2 entity = null;
		switch (state)
		{
		case LayoutState3.EndOfContent:
			entity = ((current != null) ? current.NextSibling() : container.eziq());
			break;
		case LayoutState3.BreakAfter:
		case LayoutState3.ColumnBreakAfter:
			entity = current.NextSibling();
			break;
		case LayoutState3.Split:
		case LayoutState3.LineSplit:
			current = (StyledNode)current.NextSibling();
			if (!current.IsPrimary())
			{
				cursor.Start(current, int.MaxValue, true);
			}
			entity = current.NextSibling();
			break;
		case LayoutState3.BreakBefore:
		case LayoutState3.ColumnBreakBefore:
			entity = current;
			current = (StyledNode)current.PreviousSibling();
			break;
		// States not listed throw; RunLayout and HandleBreak return before Restart or
		// RelayoutRequired can reach here.
		default:
			throw new InvalidOperationException();
		case LayoutState3.Continue:
			break;
		}
		return (StyledNode)entity;
	}

	/// <summary>
	/// Clears next when it must not be laid out here: out of range in a cell, or belonging to
	/// another header-footer. In a column it is also cleared when out of range without permission,
	/// or when it starts a new story that can be removed.
	/// </summary>
	private void ValidateNextNode()
	{
		if (next == null)
		{
			return;
		}
		bool outOfRange = !IsInRange(next);
		if (outOfRange && container.Kind() == LayoutElementKinds.Cell)
		{
			next = null;
		}
		else if (next.GetContainer().Kind() == LayoutElementKinds.HeaderFooter && next.GetContainer() != container)
		{
			next = null;
		}
		else
		{
			if (container.Kind() != LayoutElementKinds.Column)
			{
				return;
			}
			if (outOfRange && !CanContinueOutOfRange())
			{
				// A line left in a column that is not an end marker is marked dirty before being
				// dropped.
				if (next.Kind() == LayoutElementKinds.Line && next.GetContainer().Kind() == LayoutElementKinds.Column && !next.GetContainer().IsEndMarker())
				{
					next.SetFlag(ChangeFlags.Dirty);
				}
				next = null;
			}
			else
			{
				if (next.GetContainer() == container)
				{
					if (!DefaultFactory.dbeh(next, isContinuation))
					{
						return;
					}
				}
				// A removable new-story node is dropped unless this is a continuation run without
				// sibling following, in a column where ezit and ahvd both hold.
				if (next.StartsNewStory() && next.CanRemove(container) && (!isContinuation || followSiblings || !container.ezit() || !(container is LayoutColumn) || !container.ahvd()))
				{
					next = null;
				}
			}
		}
	}

	/// <summary>
	/// Allowed only on continuation runs. It is refused when the column has an eziq node other than
	/// next, or when ezit holds and the column has a header.
	/// </summary>
	private bool CanContinueOutOfRange()
	{
		if (!isContinuation)
		{
			return false;
		}
		LayoutColumn column = (LayoutColumn)container;
		if ((next != container.eziq() && column.eziq() != null) || (column.ezit() && column.Header() != null))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Range membership is decided by DocumentPosition.MatchesFilter against startPosition.
	/// </summary>
	private bool IsInRange(StyledNode node)
	{
		return DocumentPosition.MatchesFilter(startPosition, node);
	}

	internal bool IsSuspended()
	{
		return isSuspended;
	}

	internal void SetSuspended(bool suspended)
	{
		isSuspended = suspended;
	}
}
