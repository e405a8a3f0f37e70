/*
 * Lays out one LayoutColumn within a given height. It first tries alignment and header handling,
 * then top and bottom layout, and otherwise resets the cell. The current cell and height are kept
 * in fields that every helper reads, so LayoutCore must set them first. The cursor, painter,
 * endnote mover and paginator are created lazily and reused between calls, and the paginator
 * shares the cursor and painter.
 */
using System;
using System.Drawing;

internal sealed partial class ParagraphLayouter
{
	private int availableHeight;
	private LayoutColumn currentCell;
	private TablePaginator paginator;
	private EndnoteMover endnoteMover;
	private BoxPainterBase painter;
	private LayoutCursor2 cursor;

	public ParagraphLayouter()
	{
	}

	internal bool LayoutParagraph(LayoutColumn cell, int height)
	{
		// egzd and egyu bracket the layout, and egyu runs after LayoutCore returns.
		LayoutEntity2.egzd(cell);
		bool affected = LayoutCore(cell, height);
		cell.HasParent();
		LayoutEntity2.egyu(cell);
		return affected;
	}

	private bool LayoutCore(LayoutColumn cell, int height)
	{
		// Every helper reads Cell() and AvailableHeight(), so these two assignments must come
		// first.
		SetCell(cell);
		SetAvailableHeight(height);

		cell.SetMeasured(false);

		// Each step returns true when it changed the layout, which ends the pass early.
		if (TryAlign()) return true;
		if (!Cell().HasParent()) return false;
		if (LayoutLevels()) return true;
		// A cell for which ezit holds and that has neither a Header nor a Descriptor is detached.
		// The exception is a measured cell, or one whose marker reports cmip above 1 while ahvd
		// holds; such a cell stays attached.
		if (Cell().ezit() && Cell().Header() == null && Cell().Descriptor() == null)
		{
			if (!cell.IsMeasured() && !(cell.ahvd() && cell.GetMarker().cbrc().cmip() > 1))
				Cell().Detach();
			if (Cell().HasParent())
				Cell().aqwy(true);
			return false;
		}
		// Any other cell has its height reset and is left for a later pass.
		Cell().SetHeight(int.MinValue);
		Cell().aqwy(true);
		Cell().clcq();
		return false;
	}

	private bool TryAlign()
	{
		if (Cell().HasSeparatorBelow()) return false;

		LayoutColumn previousEntry = Cell().PreviousLayoutEntry(false);
        // The non-short-circuit | makes all three steps run even after one of them returns true.
        // Changing it to || would skip the later steps.
        return
			Cursor().LayoutContainer(Cell(), AvailableHeight(), IsTail(), false) |
			MarkPreviousHeader(previousEntry) |
			(Cell().HasParent() && TableLayouter.TryMergeWithPrevious(Cell(), IsTail()));
	}

	private bool MarkPreviousHeader(LayoutColumn currentCell)
	{
		if (currentCell == null) return false;

		if (!currentCell.dejv().eeee()) return false;

		if (Cell().HasParent() && !Cell().ezit()) return false;
		if (!Cell().ahvd()) return false;

		// Without a parent, the column after the previous entry is used; with one, the cell's next
		// column is used.
		LayoutColumn cell = !Cell().HasParent()
			? currentCell.NextLayoutEntry(false)
			: Cell().NextColumn();
        ParagraphNode3 previousHeader = cell.ahvb() as ParagraphNode3;
		bool previousHeaderExists = previousHeader != null && previousHeader.doco();

		// The previous header is flagged only when it exists and doco holds.
		if (previousHeaderExists)
			previousHeader.dobz(true);
		return previousHeaderExists;
	}

	private bool LayoutLevels()
	{
		// Either flag on deju skips level layout.
		if (Cell().deju().djng() || Cell().deju().djok())
			return false;
	
		// ezil stays true while the top and bottom are laid out. If TryPlaceAbove succeeds, the
		// method returns before ezil is cleared.
		Cell().aqwy(true);
		Cell().ezil(true);
		LayoutTop();
		if (TryPlaceAbove()) return true;

		LayoutBottom();
		Cell().ezil(false);
		return false;
	}

	private void LayoutTop()
	{
		if (Cell().Header() == null && !Cell().GetMarker().cbqx())
		{
			// With no header, layout still runs when the cell finishes a story and holds foreign
			// cells.
			if (Cell().IsStoryFinish() && BodyHelper.eecm(Cell().clex()) && TablePaginator.ContainsForeignCells(Cell()))
				Cursor().LayoutContainer(Cell(), Attribute2.efmr(Cell().Group(), false), IsTail(), false);
			return;
		}

        Attribute2 graph = (Attribute2)Cell().aqwz().elbm().alxk(Cell(), true);
	    graph.agku();
	    int zeroLineTop = AvailableHeight();
	    Rectangle content = graph.agks();

	    // The header line gets no more than the available height. With 300 available and a
	    // 420-high box it gets 300.
	    int cellHeight = Math.Min(zeroLineTop, content.Height);

	    Painter().LayoutLine(graph, cellHeight, true, false);
	}

	private void LayoutBottom()
	{
		if (Cell().Descriptor() == null && !Cell().GetMarker().cbrg())
			return;

        var graph = (EndnoteBlock)Cell().aqwz().elbn().alxk(Cell(), true);

	    int negHeight = ComputeSpacing();
	    // This holds only for a cell with no siblings for which ezit holds, and whose header is
	    // absent or also satisfies ezit.
	    bool negLastCell = Cell().NextSibling() == null && Cell().PreviousSibling() == null &&
	                       Cell().ezit() &&
	                       (Cell().Header() == null || Cell().Header().ezit());

	    graph.agku();
	    Mover().LayoutLine(graph, negHeight, negLastCell, false);
	}

	internal int ComputeSpacing()
	{
		var topCell = Cell().Header();
		int topHeight = topCell != null ? topCell.Height() : 0;
		Cell().SetHeight(int.MinValue);
		// The spacing left after the cell and its header is clamped at zero. With 500 available, a
		// cell height of 300 and a header of 120 it is 80; any shortfall gives 0.
		return Math.Max(0, AvailableHeight() - Cell().Height() - topHeight);
	}

	private bool IsTail()
	{
		return Cell().IsStoryTail();
	}

	private bool TryPlaceAbove()
	{
		if (Cell().ezit() || Cell().Header() == null) return false;

		// A header for which efmr holds uses the full available height. Otherwise the smaller of
		// that height and the header box height is used.
		int zeroLineTop = !Cell().Header().efmr()
			? Math.Min(AvailableHeight(), Cell().Header().agks().Height)
			: AvailableHeight();

		bool above = Paginator().TryPlaceRows(zeroLineTop);
		// On success the cell's aqwy flag is cleared again.
		if (above && Cell().Header() != null)
			Cell().aqwy(false);

		return above;
	}

	private int AvailableHeight()
	{
		return availableHeight;
	}

	private void SetAvailableHeight(int value)
	{
		availableHeight = value;
	}

	private LayoutColumn Cell()
	{
		return currentCell;
	}

	private void SetCell(LayoutColumn value)
	{
		currentCell = value;
	}

	private LayoutCursor2 Cursor()
	{
		if (cursor == null)
			cursor = new LayoutCursor2();
		return cursor;
	}

	private BoxPainterBase Painter()
	{
		if (painter == null)
			painter = new BoxPainterBase();
		return painter;
	}

	private EndnoteMover Mover()
	{
		if (endnoteMover == null)
			endnoteMover = new EndnoteMover();
		return endnoteMover;
	}

	private TablePaginator Paginator()
	{
		// Built with the shared cursor and painter, so the paginator works on the same instances
		// as the direct calls.
		if (paginator == null)
			paginator = new TablePaginator(Cursor(), Painter());
		return paginator;
	}
}
