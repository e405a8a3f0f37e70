/*
 * Walks a styled node toward an end index and reports a layout state. A LayoutNode2 root takes the
 * inline path; any other root is treated as a table and takes the block path. Begin resets the
 * state, the current node and the pending flag, then runs BeginInline or BeginBlock, which either
 * settle a state at once or set pending. Advance then runs the deferred step once and clears the
 * flag; Start is Begin followed by that step. The inline builder and table layouter are fields, so
 * every walk on one cursor reuses them.
 */
using System;



internal sealed class LayoutCursor
{
	private StyledNode current;

	private LayoutState3 state;

	private bool pending;

	private StyledNode node;

	private int endIndex;

	private bool includeStructModeRs;

	private readonly LayoutBuilder4 inlineBuilder = new LayoutBuilder4();

	private readonly TableLayouter tableLayouter = new TableLayouter();

	public LayoutCursor()
	{
	}

	internal StyledNode GetCurrent()
	{
		return current;
	}

	private void SetCurrent(StyledNode value)
	{
		current = value;
	}

	internal LayoutState3 GetState()
	{
		return state;
	}

	private void SetState(LayoutState3 value)
	{
		state = value;
	}

	internal bool IsPending()
	{
		return pending;
	}

	private void SetPending(bool value)
	{
		pending = value;
	}

	internal void Advance()
	{
		if (IsPending())
		{
			// The branch tests the root node, not current, so the path chosen in Begin is kept.
			if (node is LayoutNode2)
			{
				AdvanceInline();
			}
			else
			{
				AdvanceBlock();
			}
			SetPending(false);
		}
	}

	internal void Start(StyledNode node, int endNodeIndex, bool includeStructModeRs)
	{
		Begin(node, endNodeIndex, includeStructModeRs);
		if (IsPending())
		{
			Advance();
		}
	}

	internal LayoutCursor Begin(StyledNode node, int endNodeIndex, bool includeStructModeRs)
	{
		this.node = node;
		endIndex = endNodeIndex;
		this.includeStructModeRs = includeStructModeRs;
		// Clearing before the branch stops state, current or pending from a previous walk carrying
		// into this one.
		SetState((LayoutState3)0);
		SetCurrent(null);
		SetPending(false);
		if (node is LayoutNode2)
		{
			BeginInline();
		}
		else
		{
			BeginBlock();
		}
		return this;
	}

	private void BeginInline()
	{
		LayoutNode2 inlineNode = (LayoutNode2)(object)node;
		bool flag = DefaultFactory.dbeh(inlineNode, includeStructModeRs);
		inlineBuilder.fafg(inlineNode, endIndex, flag);
		SetCurrent((StyledNode)inlineBuilder.fafg());
		// State 10 from the builder ends the inline start. The cursor takes state 4, unless the
		// factory's dbek returns something other than 1, which then replaces it.
		if (inlineBuilder.fafh() == (LayoutState3)10)
		{
			if (inlineNode.dhfp().fjwy == 21858)
			{
				inlineNode.GetColumn().bmzl().bmzf(true);
			}
			SetState((LayoutState3)4);
			LayoutState3 factoryState = DefaultFactory.dbek(inlineNode);
			if (factoryState != (LayoutState3)1)
			{
				SetState(factoryState);
				inlineNode.GetColumn().bmzf(true);
			}
			return;
		}
		// Any other nonzero builder state is used directly. State 0 ends at 0 when the node has no
		// parent; with a parent, the step is left pending for Advance.
		if ((uint)inlineBuilder.fafh() != 0u)
		{
			SetState(inlineBuilder.fafh());
		}
		else if (!inlineNode.HasParent())
		{
			SetState((LayoutState3)0);
		}
		else
		{
			SetPending(true);
		}
	}

	private void BeginBlock()
	{
		ParagraphNode3 table = (ParagraphNode3)(object)node;
		SetCurrent((StyledNode)table);
		tableLayouter.LayoutTable(table);
		if (tableLayouter.IsDirty())
		{
			// A dirty table stops here with state 9 and nothing pending, so Advance does nothing.
			SetState((LayoutState3)9);
			return;
		}
		// The end index is capped by the layouter's pending height; for example, with end 500 and
		// height 320, the later offset is taken against 320.
		endIndex = System.Math.Min(endIndex, tableLayouter.GetPendingHeight());
		if (table.dejv().eeee() && table.GetStyleData() == null)
		{
			// Skips following siblings whose top lies past the end index, stopping at the first
			// one where doci() holds or at the last sibling.
			while (GetCurrent().Top() > endIndex && !((ParagraphNode3)(object)GetCurrent()).doci() &&
				GetCurrent().GetNextSibling() != null)
			{
				SetCurrent((StyledNode)GetCurrent().GetNextSibling());
			}
		}
		SetPending(true);
	}

	private void AdvanceBlock()
	{
		ParagraphNode3 table = (ParagraphNode3)(object)node;
		ParagraphNode3 paragraph = (ParagraphNode3)(object)GetCurrent();
		// The offset is the distance from current's top to the end index; it is negative when
		// current starts below that index.
		int offset = endIndex - GetCurrent().Top();
		SetState(Justifier.cinm(paragraph, offset, includeStructModeRs));
		// State 1 on a node other than the root is reported as 3.
		if (GetCurrent() != node && GetState() == (LayoutState3)1)
		{
			SetState((LayoutState3)3);
		}
		// On state 5, for a table whose dejv().eeee() is false, rows are walked backward from
		// epfh() until dnwx() holds. Each cell grid that has entries is passed the bfhl() of the
		// entry at dxxo().
		if (!table.dejv().eeee() && GetState() == (LayoutState3)5)
		{
			for (TableCellNode row = table.cxis().epfh(); row != null && !row.dnwx(); row = row.GetPreviousNode())
			{
				for (CellNode cell = row.GetFirstCell(); cell != null; cell = cell.diti())
				{
					GridBuilder grid = cell.dith(false);
					if (grid != null && grid.dxxn().absh() > 0)
					{
						int index = grid.dxxo();
						FloatingLayoutBase floating = grid.dxxn().absg(index);
						grid.dxxh(floating.bfhl());
					}
				}
			}
		}
	}

	private void AdvanceInline()
	{
		// The offset is taken from current's top, as in AdvanceBlock.
		SetState(DefaultFactory.dbeh((LayoutNode2)(object)GetCurrent(), endIndex - GetCurrent().Top(), includeStructModeRs));
	}
}
