/*
 * Fits the content of a layout column and its header into a vertical limit, and also defines a
 * parameter flag attribute and a byte reader that reopens and decodes image sources.
 * TablePaginator always works on whatever column its cursor currently holds. TryPlaceRows sets the
 * limit, gathers the column's footnotes and then loops over placement steps: each step either lays
 * out regular content or splits a floating table frame, shrinking the header or moving footnotes
 * on until the content fits. The pending list carries footnotes that CollectForeignFootnotes took
 * out of the footnotes list because they sit in another column. RestoreFootnotes moves their
 * layers into the next column's header. TrimmingStream wraps a stream, keeps its resolver's
 * context as a sink, and decodes sources through resolver-made decoders, recording metadata when a
 * decoder reports it is streamable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Holds per-call state: TryPlaceRows resets the limit and both footnote lists, so every other
/// member assumes a TryPlaceRows call is in progress.
/// </summary>
internal sealed class TablePaginator
{
    #region Fields
    /// <summary>
    /// Vertical bound for the current TryPlaceRows call; positions plus header heights are compared
    /// against it throughout.
    /// </summary>
    private int limit;
    /// <summary>
    /// Its container is the column returned by Column(), so layout calls through it can change
    /// which layout state later checks see.
    /// </summary>
    private readonly LayoutCursor2 cursor;
    private readonly BoxPainterBase painter;
    /// <summary>
    /// Footnotes taken out of footnotes because their column is not the current one;
    /// RestoreFootnotes empties it after moving their layers, and RestorePending puts them back.
    /// </summary>
    private List<FootnoteElement2> pending;
    /// <summary>
    /// The list returned by the column's GetFootnotes at the start of TryPlaceRows;
    /// CollectForeignFootnotes removes entries from it and RestorePending appends them again.
    /// </summary>
    private List<FootnoteElement2> footnotes;
    #endregion

    #region Constructors
    internal TablePaginator(LayoutCursor2 cursor, BoxPainterBase painter)
    {
        this.painter = painter;
        this.cursor = cursor;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Walks backwards from the given column through earlier columns that share its Group(),
    /// skipping columns without a header. It returns true at the first header whose first content
    /// item is anchored in a column with a different marker. It returns false once the walk leaves
    /// the group or runs out of columns.
    /// </summary>
    internal static bool ContainsForeignCells(LayoutColumn column)
    {
        LayoutColumn group = column.Group();
        while (column != null && column.Group() == group)
        {
            Attribute2 header = column.Header();
            if (header == null)
            {
                column = column.PreviousColumn();
            }
            else
            {
                LayoutColumn anchor = (LayoutColumn)((PrototypeItem)header.aglf().clex()).barl().FindAncestor(LayoutElementKinds.Column);
                if (anchor.GetMarker() != column.GetMarker())
                {
                    return true;
                }
                column = column.PreviousColumn();
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true only when a step reports Placed or when FinishPlacement succeeds. Failed
    /// returns false, Completed ends the loop, and Continue runs another step with a freshly
    /// computed position.
    /// </summary>
    internal bool TryPlaceRows(int limit)
    {
        SetLimit(limit);
        // A new pending list for each call, so footnotes collected in an earlier call are not
        // restored again.
        pending = new List<FootnoteElement2>();
        footnotes = Column().GetFootnotes();
        // With no footnotes and the painter condition set, the column is linked to its next column
        // and nothing else is placed.
        if (footnotes.Count == 0 && GetPainter().bvvf())
        {
            Column().eziq().egyv(Column().NextColumn());
            return false;
        }
        // Runs before the loop so the first position is read after any layout up to the first
        // footnote's line.
        AlignToFirstFootnote();
        bool done = false;
        int position;
        do
        {
            // Recomputed every pass because each step may lay out, shrink the header or move
            // footnotes, which changes the column's position.
            position = Attribute2.efmr((IPropertyHolder)Column(), false);
            // Content plus header already fits: with a next column the loop hands over to
            // FinishPlacement; without one the call ends as not placed.
            if (FitsWithHeader(position))
            {
                if (Column().NextColumn() != null)
                {
                    break;
                }
                return false;
            }
            if (Column().ezit())
            {
                return false;
            }
            switch (PlaceStep(position))
            {
                case PlacementResult.Failed:
                    return false;
                case PlacementResult.Placed:
                    return true;
                case PlacementResult.Completed:
                    done = true;
                    break;
                case PlacementResult.Continue:
                    break;
            }
        } while (!done);
        return FinishPlacement(position);
    }

    /// <summary>
    /// True only when the column is both a group head and a start marker; PlaceStep needs this
    /// before it takes the floating-table path.
    /// </summary>
    internal static bool IsSplittable(LayoutColumn column)
    {
        return column.IsGroupHead() && column.IsStartMarker();
    }

    /// <summary>
    /// Takes the floating-table path only for a splittable column whose node is a row carrying the
    /// style id tested in IsFloatingRow; every other case goes through PlaceRegular.
    /// </summary>
    private PlacementResult PlaceStep(int position)
    {
        PlacementResult result;
        if (IsSplittable(Column()) && IsFloatingRow())
        {
            result = PlaceFloatingTable(position);
        }
        else
        {
            result = PlaceRegular(position);
        }
        return result;
    }

    /// <summary>
    /// A non-positive end fails at once. A failed layout whose recomputed end did not move back
    /// below the old end shrinks the header and fails. Otherwise foreign footnotes are collected
    /// and MakeRoom decides between Completed, when room was made, and Continue.
    /// </summary>
    private PlacementResult PlaceRegular(int position)
    {
        int end = ComputeEnd();
        if (end <= 0)
        {
            return PlacementResult.Failed;
        }
        if (TryLayout(end))
        {
            return PlacementResult.Placed;
        }
        if (end <= ComputeEnd())
        {
            ShrinkHeader();
            return PlacementResult.Failed;
        }
        CollectForeignFootnotes();
        if (!MakeRoom(position))
        {
            return PlacementResult.Continue;
        }
        return PlacementResult.Completed;
    }

    private bool IsFloatingRow()
    {
        // All four conditions must hold; a node without style data, or of another kind, is never
        // treated as a floating row.
        StyledNode node = Column().ahvc();
        return node != null && node.Kind() == LayoutElementKinds.Row && node.GetStyleData() != null && node.GetStyleData().ElementId() == 21595;
    }

    /// <summary>
    /// The offset handed to the context is the column bottom left for content: for example top 100,
    /// limit 500 and header 40 give 560. An overlapping frame whose first row cannot be placed
    /// shrinks the header for the frame and fails.
    /// </summary>
    private PlacementResult PlaceFloatingTable(int position)
    {
        TableFloatLayout frame = (TableFloatLayout)Column().ahvc().GetStyleData();
        FrameLayoutContext context = new FrameLayoutContext(frame, position);
        int offset = Column().Top() + GetLimit() - HeaderHeight();
        context.Adjust(offset);
        PlacementResult result;
        if (context.GetOverlaps() && !CanPlaceRow((ParagraphNode3)frame.bfhi()))
        {
            ShrinkForFrame(context);
            result = PlacementResult.Failed;
        }
        else
        {
            result = PlaceFrame(context);
        }
        return result;
    }

    /// <summary>
    /// Picks the row the frame ends on and checks whether it holds the row of the last footnote.
    /// Only then may the header layer be refitted, and after a result other than Failed the foreign
    /// footnotes are moved to the next column.
    /// </summary>
    private PlacementResult PlaceFrame(FrameLayoutContext context)
    {
        ParagraphNode3 row;
        TableFloatLayout frame = context.GetFrame();
        bool isLastRow;
        ParagraphNode3 paragraph = context.GetParagraph();
        bool split = TrySplitFrame(context);
        FootnoteElement2 lastFootnote = null;
        StyledNode lastRow = null;
        bool lastRowInFrame = false;
        // lastRowInFrame compares the last footnote's row container with that of the frame's first
        // row; it stays false when there are no footnotes.
        if (footnotes.Count > 0)
        {
            lastFootnote = footnotes[footnotes.Count - 1];
            lastRow = TableHelper2.GetLastRow(lastFootnote);
            lastRowInFrame = lastRow.bgpu() == frame.bfhi().bgpu();
        }
        bool canShrink;
        // When split, the row is the frame's last row, or its predecessor when the last row is the
        // context paragraph, and shrinking is assumed possible.
        if (split)
        {
            ParagraphNode3 last = (ParagraphNode3)frame.bfhj();
            ParagraphNode3 previous = last.dobo();
            row = last == paragraph ? previous : paragraph;
            canShrink = true;
            isLastRow = lastRow == row;
            // When the chosen row has a positive bgpz and lacks the boiz flag that the last row
            // has, the frame's first row is used instead, with the frame-wide last-row test.
            if (row.bgpu().bgpz() > 0 && !row.cxis().epfn().boiz() && last.cxis().epfn().boiz())
            {
                row = (ParagraphNode3)frame.bfhi();
                isLastRow = lastRowInFrame;
            }
        }
        else
        {
            row = (ParagraphNode3)frame.bfhi();
            canShrink = CanRowShrink(row, context.GetExtent());
            isLastRow = lastRowInFrame;
        }
        bool fitsLayer = false;
        LayerNode layer = Column().Header().aglg();
        // The layer is refitted only when this is the last-footnote row, the row can shrink, and
        // that footnote's item lies in the current column; a null lastFootnote fails the column
        // test.
        if (isLastRow & canShrink && IsInCurrentColumn(lastFootnote))
        {
            fitsLayer = TryFitLayer(layer, context.GetOrdinal());
        }
        PlacementResult result = ResolveFrame(context, split, row, fitsLayer);
        if (!(result == PlacementResult.Failed) & isLastRow)
        {
            CollectForeignFootnotes();
            // Forces the header to be resized even when no extent moved, provided the layer was
            // detached during layout.
            bool force = !layer.HasParent();
            RestoreFootnotes(force);
        }
        return result;
    }

    /// <summary>
    /// A fitted layer yields Failed and commits the split context; a placeable row goes to
    /// FinishFrame; anything else fails. Both Failed cases lay out the column past the frame's last
    /// row, using the context ordinal as the height.
    /// </summary>
    private PlacementResult ResolveFrame(FrameLayoutContext context, bool split, ParagraphNode3 row, bool fitsLayer)
    {
        TableFloatLayout frame = context.GetFrame();
        bool shrink = false;
        PlacementResult result;
        if (fitsLayer)
        {
            result = PlacementResult.Failed;
            shrink = true;
            if (split)
            {
                context.Commit();
            }
        }
        else if (CanPlaceRow(row))
        {
            result = FinishFrame(frame, row, context.GetGap());
        }
        else
        {
            result = PlacementResult.Failed;
            shrink = true;
        }
        if (shrink)
        {
            LayoutAfterLastRow(frame, context.GetOrdinal());
        }
        return result;
    }

    private PlacementResult FinishFrame(TableFloatLayout frame, ParagraphNode3 row, int gap)
    {
        // Links the row to the column's next layout entry before the frame is finished or
        // adjusted.
        row.egyv(Column().NextLayoutEntry(false));
        PlacementResult result;
        // When the row is the frame's first row, the whole frame is handed to the story and the
        // column flag is cleared (Placed). Otherwise the frame is fitted to its parent and the
        // loop goes on (Continue).
        if (row == frame.bfhi())
        {
            frame.bfif();
            Column().Story().ezil(frame);
            result = PlacementResult.Placed;
            Column().aqwy(false);
        }
        else
        {
            frame.AdjustRectToParent();
            frame.bfhr().dwtk();
            result = PlacementResult.Continue;
        }
        return result;
    }

    /// <summary>
    /// The layer gets the space left after the other parts of the header. For example, limit 600,
    /// ordinal 450, header 80 and layer extent 30 give available 150 and space 150 − 50 = 100.
    /// Layout is tried only if 100 reaches the height of the layer's first node.
    /// </summary>
    private bool TryFitLayer(LayerNode layer, int ordinal)
    {
        int available = GetLimit() - ordinal;
        int headerHeight = HeaderHeight();
        int minHeight = GetNodeHeight(layer.ahvb());
        int space = available - (headerHeight - layer.GetExtent());
        bool fits = false;
        if (space >= minHeight)
        {
            fits = LayoutLayer(new LayoutCursor2(), layer, space);
        }
        return fits;
    }

    private bool TrySplitFrame(FrameLayoutContext context)
    {
        TableFloatLayout frame = context.GetFrame();
        bool split = false;
        // A frame may split when it spans more than one row, or when its single row can shrink
        // within the context extent.
        bool canSplit = frame.bfhi() != frame.bfhj() || CanRowShrink((ParagraphNode3)frame.bfhi(), context.GetExtent());
        if (frame.IsSplitAcrossPages() & canSplit && !context.GetOverlaps())
        {
            split = PlaceFrameRows(frame, context.GetGap());
            // When the frame now ends on the context paragraph and the offset does not pass that
            // row's agkw, the row is trimmed, and split then reflects whether trimming happened.
            if (split && frame.bfhj() == context.GetParagraph() && context.GetOffset() <= frame.bfhj().agkw())
            {
                split = TrimLastRow(frame, context.GetParagraph());
            }
        }
        return split;
    }

    /// <summary>
    /// Lays out the layer with the given cursor up to height and flags its container when that
    /// container has a parent. The fit counts only when the layer is still attached and its extent
    /// does not exceed height; only then is the layer flagged.
    /// </summary>
    private static bool LayoutLayer(LayoutCursor2 cursor, LayerNode layer, int height)
    {
        CellItem container = layer.GetContainer();
        cursor.LayoutContainer((LayoutNode)layer, height, false, true);
        if (container.HasParent())
        {
            container.aqwy(true);
        }
        bool fits = layer.HasParent() && !(layer.GetExtent() > height);
        if (fits)
        {
            layer.aqwy(true);
        }
        return fits;
    }

    /// <summary>
    /// Loops until the header fits in the space above the frame index. Each pass re-reads the
    /// header's last layer, lays it out in the space the rest of the header leaves, and stops once
    /// it fits. With no space left, it moves the layer into a clone line of its container. The
    /// final height leaves room for the header only when a layer remains.
    /// </summary>
    private void ShrinkForFrame(FrameLayoutContext context)
    {
        LayerNode layer;
        int available = GetLimit() - context.GetFrameIndex();
        int height;
        LayoutCursor2 layerCursor = new LayoutCursor2();
        layer = Column().Header().aglg();
        while (layer != null)
        {
            int headerHeight = HeaderHeight();
            if (available >= headerHeight)
            {
                break;
            }
            int space = available - (headerHeight - layer.GetExtent());
            if (space > 0)
            {
                if (LayoutLayer(layerCursor, layer, space))
                {
                    layer.aqwy(true);
                    break;
                }
            }
            else
            {
                LayoutLine line = (LayoutLine)layer.GetContainer().CloneInContainer();
                layer.egyv(line);
            }
            // The header may be gone after the painter or the move, so a null header ends the loop
            // instead of being dereferenced.
            layer = Column().Header() != null ? Column().Header().aglg() : null;
        }
        height = GetLimit();
        if (layer != null)
        {
            height -= Column().Header().agkw();
        }
        LayoutAfterLastRow(context.GetFrame(), height);
    }

    /// <summary>
    /// Acts only when the frame's last row is the epfm of its container chain and has a previous
    /// sibling without style data; it then lays out the column up to height and collects foreign
    /// footnotes.
    /// </summary>
    private void LayoutAfterLastRow(TableFloatLayout frame, int height)
    {
        ParagraphNode3 last = (ParagraphNode3)frame.bfhj();
        if (last == last.bgpu().bgpb().epfm())
        {
            StyledNode previous = last.GetPreviousSibling();
            if (previous != null && previous.GetStyleData() == null)
            {
                GetCursor().LayoutContainer((LayoutNode)Column(), height, true, false);
                CollectForeignFootnotes();
            }
        }
    }

    /// <summary>
    /// A row that is not the column's first node is always placeable. A first row is placeable when
    /// the column is not the story start and dejv().eeee() holds; otherwise it is placeable only
    /// when the header's first item does not start a new story.
    /// </summary>
    private bool CanPlaceRow(ParagraphNode3 row)
    {
        bool isFirst = Column().ahvb() == row;
        bool isStoryStart = Column() == Column().Story().eziq();
        bool canPlace = !isFirst || !isStoryStart && Column().dejv().eeee();
        if (!canPlace)
        {
            canPlace = !Column().Header().aglf().StartsNewStory();
        }
        return canPlace;
    }

    /// <summary>
    /// Null footnotes and footnotes whose arct is not a PrototypeItem count as outside the current
    /// column.
    /// </summary>
    private bool IsInCurrentColumn(FootnoteElement2 footnote)
    {
        if (footnote == null)
        {
            return false;
        }
        PrototypeItem item = footnote.arct() as PrototypeItem;
        if (item == null)
        {
            return false;
        }
        return item.barj().FindAncestor(LayoutElementKinds.Column) == Column();
    }

    /// <summary>
    /// A row can shrink only when bojb or the dejv().eeee() flag is set. An Exactly height rule
    /// never shrinks; other rules shrink when the flag is set or when dobv fits within height.
    /// </summary>
    private static bool CanRowShrink(ParagraphNode3 row, int height)
    {
        CellFormatProps props = row.cxis().epfn();
        bool flag = row.dejv().eeee();
        if (!props.bojb() && !flag)
        {
            return false;
        }
        switch (props.boix())
        {
            case ZenbeMex.HeightRule.Exactly:
                return false;
            case ZenbeMex.HeightRule.AtLeast:
            case ZenbeMex.HeightRule.Auto:
            default:
                return flag || !(row.dobv() > height);
        }
    }

    /// <summary>
    /// Rows are measured by dobv, lines by agkw and any other kind by Height().
    /// </summary>
    private static int GetNodeHeight(StyledNode node)
    {
        LayoutElementKinds kind = node.Kind();
        int height;
        if (kind == LayoutElementKinds.Row)
        {
            height = ((ParagraphNode3)node).dobv();
        }
        else if (kind == LayoutElementKinds.Line)
        {
            height = node.agkw();
        }
        else
        {
            height = node.Height();
        }
        return height;
    }

    /// <summary>
    /// The space given to the frame is the gap minus the first row's bgpz when doco holds. When
    /// placement leaves the last row unchanged and bxu.aohq accepts it, that row is trimmed.
    /// </summary>
    private bool PlaceFrameRows(TableFloatLayout frame, int gap)
    {
        ParagraphNode3 last;
        bool placed;
        ParagraphNode3 first = (ParagraphNode3)frame.bfhi();
        int headerSpace = first.doco() ? first.bgpu().bgpz() : 0;
        int space = gap - headerSpace;
        last = (ParagraphNode3)frame.bfhj();
        placed = frame.PlaceNextElement(space);
        ParagraphNode3 newLast = (ParagraphNode3)frame.bfhj();
        if (placed && last == newLast && bxu.aohq(last))
        {
            placed = TrimLastRow(frame, last);
        }
        return placed;
    }

    /// <summary>
    /// The frame's first row is never trimmed. Otherwise its predecessor becomes the frame's last
    /// row and the row's cell layout is reset; the return value tells whether this happened.
    /// </summary>
    private static bool TrimLastRow(TableFloatLayout frame, ParagraphNode3 row)
    {
        bool trimmed = frame.bfhi() != row;
        if (trimmed)
        {
            ParagraphNode3 previous = (ParagraphNode3)row.PreviousSibling();
            frame.bfhk(previous);
            TableLayouter.ResetCellLayout(row);
        }
        return trimmed;
    }

    /// <summary>
    /// With dejv().eeee() set, placement goes through the header: no header fails, a header
    /// spanning columns lays out up to position, and otherwise content is placed before a footnote.
    /// Without it, suspension is lifted and relayout is decided by NeedsRelayout, then by the
    /// header test; any pending footnotes are restored before returning false.
    /// </summary>
    private bool FinishPlacement(int position)
    {
        if (Column().dejv().eeee())
        {
            if (Column().Header() == null)
            {
                return false;
            }
            if (!IsHeaderInSameColumn())
            {
                return LayoutUpTo(position);
            }
            return PlaceBeforeFootnote();
        }
        GetCursor().SetSuspended(false);
        if (NeedsRelayout(position))
        {
            return LayoutUpTo(position);
        }
        if (IsHeaderMissingOrLocal())
        {
            return LayoutUpTo(ComputeEnd());
        }
        if (pending.Count > 0)
        {
            RestoreFootnotes(false);
        }
        return false;
    }

    /// <summary>
    /// Finds the first footnote whose item's first child lies on another page than this column. It
    /// then lays out up to just above the bottom of that footnote's line, for example top 300 and
    /// agkw 20 give 319. This happens only when that line is a plain, non-end-marker line of this
    /// column.
    /// </summary>
    private bool PlaceBeforeFootnote()
    {
        if (!Column().Header().efmr())
        {
            return false;
        }
        LayoutNode2 line;
        FootnoteElement2 target = null;
        PageNode page = Column().AsPage();
        foreach (FootnoteElement2 footnote in footnotes)
        {
            if (footnote.arct().GetFirstChild().AsPage() != page)
            {
                target = footnote;
                break;
            }
        }
        if (target == null)
        {
            return false;
        }
        line = target.GetLine();
        if (line.GetContainer().Kind() != LayoutElementKinds.Column)
        {
            return false;
        }
        if (line.GetStyleData() != null)
        {
            return false;
        }
        if (line.GetContainer() != Column() || line.IsEndMarker())
        {
            return false;
        }
        int position = line.Top() + line.agkw() - 1;
        bool result = LayoutUpTo(position);
        CollectForeignFootnotes();
        if (pending.Count > 0)
        {
            RestoreFootnotes(false);
        }
        return result;
    }

    /// <summary>
    /// On a failed layout the pending footnotes go back into footnotes before foreign ones are
    /// collected again. This keeps any footnote that has moved back into this column from being
    /// moved on.
    /// </summary>
    private bool LayoutUpTo(int position)
    {
        if (GetCursor().LayoutContainer((LayoutNode)Column(), position, true, false))
        {
            return true;
        }
        RestorePending();
        CollectForeignFootnotes();
        if (pending.Count > 0)
        {
            RestoreFootnotes(false);
        }
        return false;
    }

    /// <summary>
    /// Iterates backwards because CollectForeignFootnotes filled pending in reverse list order, so
    /// they are appended in their original relative order.
    /// </summary>
    private void RestorePending()
    {
        for (int i = pending.Count - 1; i >= 0; i--)
        {
            footnotes.Add(pending[i]);
        }
    }

    private bool IsHeaderMissingOrLocal()
    {
        if (Column().Header() == null)
        {
            return true;
        }
        if (IsHeaderInSameColumn())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A multi-column marker with a header that spans columns always needs relayout. An empty next
    /// column clears pending and needs none. Otherwise the next column's first node decides, and
    /// kinds other than row or line throw.
    /// </summary>
    private bool NeedsRelayout(int position)
    {
        if (Column().Header() == null)
        {
            return false;
        }
        if (Column().GetMarker().cbrc().cmip() > 1 && !IsHeaderInSameColumn())
        {
            return true;
        }
        if (Column().NextColumn().ahvb() == null)
        {
            pending.Clear();
            return false;
        }
        StyledNode next = Column().NextColumn().ahvb();
        LayoutElementKinds kind = next.Kind();
        if (kind == LayoutElementKinds.Row)
        {
            return RowNeedsRelayout((ParagraphNode3)next, position);
        }
        if (kind == LayoutElementKinds.Line)
        {
            return LineNeedsRelayout((LayoutNode2)next, position);
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2077219337));
    }

    /// <summary>
    /// Eligible rows never need relayout; otherwise any cell that passes the ezit and ditp checks
    /// and needs relayout makes the whole row need it.
    /// </summary>
    private bool RowNeedsRelayout(ParagraphNode3 row, int position)
    {
        if (RangeSelectionValidator.IsEligible(row))
        {
            return false;
        }
        for (CellNode cell = row.dobm(); cell != null; cell = (CellNode)cell.NextSibling())
        {
            if (!cell.ezit() && !cell.ditp() && CellNeedsRelayout(cell, position))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Nested rows inside a cell never trigger relayout; a leading line does so only when its
    /// paragraph has footnotes and the line check agrees.
    /// </summary>
    private bool CellNeedsRelayout(CellNode cell, int position)
    {
        StyledNode first = cell.ahvb();
        LayoutElementKinds kind = first.Kind();
        if (kind == LayoutElementKinds.Row)
        {
            return false;
        }
        if (kind == LayoutElementKinds.Line)
        {
            return HasFootnotes(first.clex() as ParagraphBox) && LineNeedsRelayout((LayoutNode2)first, position);
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2077219337));
    }

    /// <summary>
    /// Returns true for paragraphs without footnotes. After that it works through the header-column
    /// test, the last-line fit and then the paragraph's layout flags in that order.
    /// </summary>
    private bool LineNeedsRelayout(LayoutNode2 line, int position)
    {
        ParagraphBox paragraph = line.dhez();
        if (!HasFootnotes(paragraph))
        {
            return true;
        }
        bool isLastLine = line.dhfz() && paragraph.GetLastLine() == line;
        // Because | binds tighter than &&, this reads: the header spans columns and either the
        // paragraph has no layout flag or this is its last line.
        if (!IsHeaderInSameColumn() && !paragraph.GetFormat().HasAnyLayoutFlag() | isLastLine)
        {
            return true;
        }
        // Last line: relayout is needed when the column position plus the header's agkv plus the
        // line's agkw still fits within the limit.
        if (isLastLine)
        {
            int top = Attribute2.efmr((IPropertyHolder)Column(), false);
            int height = Column().Header().agkv();
            return top + height + line.agkw() <= GetLimit();
        }
        ParagraphFormat3 format = paragraph.GetFormat();
        if (!format.HasAnyLayoutFlag())
        {
            return false;
        }
        if (line.GetContainer().Kind() == LayoutElementKinds.Cell)
        {
            return false;
        }
        if (format.KeepLinesTogether())
        {
            return IsKeptWithNext(paragraph);
        }
        if (format.SuppressAutoHyphens())
        {
            return FitsWithWidowControl(paragraph, position);
        }
        return HeaderContinuesInNext();
    }

    private int ComputeEnd()
    {
        return GetCursor().ComputeEndPosition();
    }

    private int HeaderHeight()
    {
        if (Column().Header() != null)
        {
            return Column().Header().agkw();
        }
        return 0;
    }

    /// <summary>
    /// Casts the cursor's container, so the cursor must hold a LayoutColumn whenever any method
    /// here runs.
    /// </summary>
    private LayoutColumn Column()
    {
        return (LayoutColumn)GetCursor().GetContainer();
    }

    /// <summary>
    /// Returns false at once with nothing pending. Otherwise the target header height drops by one
    /// per pass until content at position plus header fits. The pass stops when the header's last
    /// layer is not a pending footnote, after restoring. A change to the last layer ends the loop
    /// unless pending footnotes remain and dejv().eeee() is false. The result rechecks the fit at
    /// the column's current position.
    /// </summary>
    private bool MakeRoom(int position)
    {
        if (pending.Count <= 0)
        {
            return false;
        }
        int height = HeaderHeight();
        while (true)
        {
            if (GetLimit() >= position + HeaderHeight())
            {
                break;
            }
            FootnoteElement2 footnote = ((CloneableBase)Column().Header().aglg().clex()).barl() as FootnoteElement2;
            if (footnote == null || !pending.Contains(footnote))
            {
                RestoreFootnotes(false);
                break;
            }
            height--;
            bool changed = ShrinkHeaderTo(height);
            // Keeps the target no taller than the header the painter actually produced, so the
            // next decrement starts from the real height.
            if (height > HeaderHeight())
            {
                height = HeaderHeight();
            }
            if (changed)
            {
                if (Column().Header() == null)
                {
                    break;
                }
                if (pending.Count != 0)
                {
                    if (!Column().dejv().eeee())
                    {
                        continue;
                    }
                    RestoreFootnotes(false);
                }
                break;
            }
        }
        return GetLimit() >= Attribute2.efmr((IPropertyHolder)Column(), false) + HeaderHeight();
    }

    /// <summary>
    /// Shrinks the header one unit at a time through the painter until the column top plus header
    /// fits the limit. When the header disappears, the column is laid out to the limit. The loop
    /// also ends when a repaint fails to bring the header down to the target.
    /// </summary>
    private void ShrinkHeader()
    {
        int top = Attribute2.efmr((IPropertyHolder)Column(), false);
        int height;
        do
        {
            if (!(top + HeaderHeight() > GetLimit()) || Column().Header() == null)
            {
                if (Column().Header() == null)
                {
                    GetCursor().LayoutContainer((LayoutNode)Column(), GetLimit(), true, false);
                }
                return;
            }
            height = HeaderHeight() - 1;
            GetPainter().bvvd((LayoutLine)Column().Header(), height, false, true);
            // If shrinking removed the header while more story remains past this column's bottom
            // than the target height, a new header is created and painted one unit taller.
            if (Column().Header() == null && Column().ahvj() && Column().Story().EndPosition() - Column().Top() - Column().Height() > height)
            {
                Column().aqwz().elbm().alxk((IPropertyHolder)Column(), true);
                Column().Header().agku();
                GetPainter().bvvd((LayoutLine)Column().Header(), height + 1, true, false);
                return;
            }
        } while (HeaderHeight() <= height);
    }

    /// <summary>
    /// Requires a header. It first lays out to one unit before end; if that fails and the column
    /// reports ezit with the header's first content in this column, it retries at end only when the
    /// first node or the column has footnotes.
    /// </summary>
    private bool TryLayout(int end)
    {
        UpdateSuspension();
        bool inColumn = ((CloneableBase)Column().Header().aglf().clex()).barl().FindAncestor(LayoutElementKinds.Column) == Column();
        StyledNode first = Column().ahvb();
        bool hasFootnotes = inColumn && HasFootnotes(first);
        if (GetCursor().LayoutContainer((LayoutNode)Column(), end - 1, false, true))
        {
            return true;
        }
        bool placed = false;
        if (Column().ezit() & inColumn)
        {
            hasFootnotes |= Column().ahvd();
            if (hasFootnotes)
            {
                placed = GetCursor().LayoutContainer((LayoutNode)Column(), end, true, false);
            }
        }
        return placed;
    }

    /// <summary>
    /// Lines are tested through their paragraph; any other node is treated as a row through an
    /// as-cast.
    /// </summary>
    private bool HasFootnotes(StyledNode node)
    {
        LayoutNode2 line = node as LayoutNode2;
        if (line != null)
        {
            return HasFootnotes(line.dhez());
        }
        ParagraphNode3 row = node as ParagraphNode3;
        return HasFootnotes(row);
    }

    /// <summary>
    /// Returns true when repainting at height removed the header, which clears pending, or changed
    /// its last layer, which drops that layer's footnote from pending. It returns false when the
    /// last layer stayed the same.
    /// </summary>
    private bool ShrinkHeaderTo(int height)
    {
        CloneableBase before = (CloneableBase)Column().Header().aglg().clex();
        FootnoteElement2 footnote = before.barl() as FootnoteElement2;
        GetPainter().bvvd((LayoutLine)Column().Header(), height, false, true);
        if (Column().Header() == null)
        {
            pending.Clear();
            return true;
        }
        CloneableBase after = (CloneableBase)Column().Header().aglg().clex();
        if (before != after)
        {
            pending.Remove(footnote);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves the layer of every pending footnote that sits in this column into the next column's
    /// header, creating that header when missing, and sums their extents. The header is then
    /// resized by that sum, for example 120 − (30 + 20) = 70. Pending is always cleared.
    /// </summary>
    private void RestoreFootnotes(bool force)
    {
        int moved = 0;
        // Read before any layer moves so the repaint height subtracts the moved extents from the
        // original height.
        int headerHeight = HeaderHeight();
        for (int i = 0; i <= pending.Count - 1; i++)
        {
            PrototypeItem item = (PrototypeItem)pending[i].arct();
            LayerNode layer = item.barj();
            if (layer.FindAncestor(LayoutElementKinds.Column) == Column())
            {
                moved += layer.GetExtent();
                LayoutColumn next = Column().NextColumn();
                LayoutLine line = next.Header() ?? item.barm().alxk((IPropertyHolder)next, true);
                layer.Rearrange(line, true);
            }
        }
        pending.Clear();
        if (Column().Header() != null)
        {
            if (force || moved != 0)
            {
                Column().Header().ApplyFlags(ChangeFlags.Size);
                GetPainter().bvvd((LayoutLine)Column().Header(), headerHeight - moved, false, true);
            }
        }
    }

    /// <summary>
    /// Skipped when the column's aqwz owner has dejv().eeee() set. When the current node continues
    /// the same paragraph as its previous sibling, the node before the paragraph's first line is
    /// checked instead. The exception is a SuppressAutoHyphens paragraph with five or more lines,
    /// where the count passes 3 on the fifth line.
    /// </summary>
    private void UpdateSuspension()
    {
        if (Column().aqwz().dejv().eeee())
        {
            return;
        }
        StyledNode previous;
        StyledNode current = Column().ahvc();
        previous = (StyledNode)current.PreviousSibling();
        if (previous != null && previous.clex() == current.clex() && current.clex() is ParagraphBox)
        {
            ParagraphBox paragraph = (ParagraphBox)current.clex();
            int count;
            LayoutEntity2 entity;
            LayoutNode2 firstLine = paragraph.GetFirstLine();
            bool usePrevious = true;
            if (paragraph.GetFormat().SuppressAutoHyphens())
            {
                count = 0;
                for (entity = firstLine; entity != null; entity = entity.NextSibling())
                {
                    if (count > 3)
                    {
                        usePrevious = false;
                    }
                    count++;
                }
            }
            previous = usePrevious ? (StyledNode)firstLine.PreviousSibling() : previous;
        }
        GetCursor().SetSuspended(RangeSelectionValidator.IsEligible(current) || previous != null && RangeSelectionValidator.IsEligible(previous));
    }

    private void CollectForeignFootnotes()
    {
        // Iterates backwards so RemoveAt never shifts entries not yet visited; pending ends up in
        // reverse list order.
        pending.Clear();
        for (int i = footnotes.Count - 1; i >= 0; i--)
        {
            FootnoteElement2 footnote = footnotes[i];
            if (footnote.FindAncestor(LayoutElementKinds.Column) != Column())
            {
                pending.Add(footnote);
                footnotes.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// True when the next column's header starts with the same content item as this header's last
    /// layer, or when both items' lines are the same; a next column without header gives false.
    /// </summary>
    private bool HeaderContinuesInNext()
    {
        if (Column().NextColumn().Header() == null)
        {
            return false;
        }
        CloneableBase last = (CloneableBase)Column().Header().aglg().clex();
        CloneableBase next = (CloneableBase)Column().NextColumn().Header().aglf().clex();
        if (last == next)
        {
            return true;
        }
        return next.barl().GetLine() == last.barl().GetLine();
    }

    /// <summary>
    /// A page break before the paragraph or a next column without header counts as kept. So does a
    /// next header whose first item matches this header's last one, or a last layer item on the
    /// paragraph's last line.
    /// </summary>
    private bool IsKeptWithNext(ParagraphBox paragraph)
    {
        if (paragraph.GetFormat().PageBreakBefore())
        {
            return true;
        }
        CloneableBase last = (CloneableBase)Column().Header().aglg().clex();
        Attribute2 nextHeader = Column().NextColumn().Header();
        if (nextHeader == null)
        {
            return true;
        }
        CloneableBase first = (CloneableBase)nextHeader.aglf().clex();
        if (last == first)
        {
            return true;
        }
        if (last.barl().GetLine() == paragraph.GetLastLine())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For paragraphs of four or more lines with the header in one column, it fails when the whole
    /// paragraph shares a container or when its third-last and second-last lines are split.
    /// Otherwise it needs position plus header height strictly below the limit.
    /// </summary>
    private bool FitsWithWidowControl(ParagraphBox paragraph, int position)
    {
        IList<LayoutEntity2> lines = paragraph.yfb((LayoutEntity2)null, (LayoutEntity2)null);
        if (lines.Count >= 4 && IsHeaderInSameColumn())
        {
            if (paragraph.GetFirstLine().GetContainer() == paragraph.GetLastLine().GetContainer())
            {
                return false;
            }
            if (lines[lines.Count - 3].GetContainer() != lines[lines.Count - 2].GetContainer())
            {
                return false;
            }
        }
        return position + HeaderHeight() < GetLimit();
    }

    /// <summary>
    /// Requires a header. Compares the columns holding the first and last child of the header's
    /// last layer item. When markers differ under the eeee or eecm conditions, sharing a page is
    /// enough.
    /// </summary>
    private bool IsHeaderInSameColumn()
    {
        CloneableBase content = (CloneableBase)Column().Header().aglg().clex();
        LayoutColumn lastColumn = (LayoutColumn)content.barl().FindAncestor(LayoutElementKinds.Column);
        LayoutColumn firstColumn = (LayoutColumn)content.GetFirstChild().FindAncestor(LayoutElementKinds.Column);
        if (firstColumn.dejv().eeee() || BodyHelper.eecm(Column().clex()))
        {
            if (firstColumn.GetMarker() != lastColumn.GetMarker())
            {
                return firstColumn.AsPage() == lastColumn.AsPage();
            }
        }
        return content.barl().FindAncestor(LayoutElementKinds.Column) == content.GetFirstChild().FindAncestor(LayoutElementKinds.Column);
    }

    /// <summary>
    /// True as soon as any line entity of the paragraph contains a FootnoteElement2.
    /// </summary>
    private bool HasFootnotes(ParagraphBox paragraph)
    {
        foreach (LayoutEntity2 entity in paragraph.yfb((LayoutEntity2)null, (LayoutEntity2)null))
        {
            if (LayoutNode2.dheq((LayoutNode2)entity, typeof(FootnoteElement2)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Skips cells flagged by ezit or ditp, as RowNeedsRelayout does.
    /// </summary>
    private bool HasFootnotes(ParagraphNode3 row)
    {
        for (CellNode cell = row.dobm(); cell != null; cell = (CellNode)cell.NextSibling())
        {
            if (!cell.ezit() && !cell.ditp() && HasFootnotes(cell))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Nested rows are searched recursively; every other entity is tested directly as a line.
    /// </summary>
    private bool HasFootnotes(CellNode cell)
    {
        for (LayoutEntity2 entity = cell.ahvb(); entity != null; entity = entity.NextSibling())
        {
            if (entity.Kind() == LayoutElementKinds.Row ? HasFootnotes((ParagraphNode3)entity) : LayoutNode2.dheq((LayoutNode2)entity, typeof(FootnoteElement2)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the header's agkv rather than the agkw that HeaderHeight returns; no header counts as
    /// zero.
    /// </summary>
    private bool FitsWithHeader(int position)
    {
        int height = Column().Header() != null ? Column().Header().agkv() : 0;
        return position + height <= GetLimit();
    }

    /// <summary>
    /// Only when eecm holds, there are footnotes and ContainsForeignCells finds a foreign header,
    /// the column is laid out up to the top of the line holding the first footnote's item.
    /// </summary>
    private void AlignToFirstFootnote()
    {
        if (!BodyHelper.eecm(Column().clex()))
        {
            return;
        }
        if (footnotes.Count <= 0)
        {
            return;
        }
        if (!ContainsForeignCells(Column()))
        {
            return;
        }
        LayoutNode2 line = (LayoutNode2)((PrototypeItem)footnotes[0].arct()).barl().FindAncestor(LayoutElementKinds.Line);
        LayoutUpTo(line.Top());
    }

    private int GetLimit()
    {
        return limit;
    }

    private void SetLimit(int value)
    {
        limit = value;
    }

    private LayoutCursor2 GetCursor()
    {
        return cursor;
    }

    private BoxPainterBase GetPainter()
    {
        return painter;
    }
    #endregion
}

/// <summary>
/// Marks parameters only, is not inherited, and carries a single bool read through IsEnabled.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class FlagAttribute : Attribute
{
    #region Fields
    /// <summary>
    /// Hidden from the debugger's variable views.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool enabled;
    #endregion

    #region Constructors
    public FlagAttribute(bool enabled)
    {
        this.enabled = enabled;
    }
    #endregion

    #region Methods
    public bool IsEnabled()
    {
        return enabled;
    }
    #endregion
}

internal sealed partial class TrimmingStream : ByteReader3
{
    #region Fields
    private readonly ServiceResolver resolver;
    /// <summary>
    /// Taken from the resolver's context at construction and replaceable through SetSink.
    /// </summary>
    private DocumentLoader sink;
    /// <summary>
    /// Set only by Decode, together with metadata, when the decoder it used reports itself
    /// streamable.
    /// </summary>
    private bool modified;
    private NamedItemCollection metadata;
    #endregion

    #region Constructors
    /// <summary>
    /// Passes null as the base's second argument; the sink is set from the resolver right after.
    /// </summary>
    internal TrimmingStream(Stream stream, ServiceResolver resolver) : base(stream, null)
    {
        this.resolver = resolver;
        SetSink(resolver.GetContext());
    }
    #endregion

    #region Methods
    internal bool IsModified()
    {
        return modified;
    }

    private void SetModified(bool value)
    {
        modified = value;
    }

    internal NamedItemCollection GetMetadata()
    {
        return metadata;
    }

    private void SetMetadata(NamedItemCollection value)
    {
        metadata = value;
    }

    /// <summary>
    /// Byte readers yield their own stream and BitmapStreamSource yields an RGB24 stream; any other
    /// source type throws NotImplementedException naming the type. The position is reset so callers
    /// read from the start.
    /// </summary>
    internal static Stream OpenStream(BitmapSourceBase source)
    {
        ByteReader3 reader = source as ByteReader3;
        Stream stream;
        if (reader != null)
        {
            stream = reader.etwz();
        }
        else
        {
            BitmapStreamSource bitmap = source as BitmapStreamSource;
            if (bitmap == null)
            {
                throw new NotImplementedException(string.Format(StringTable2.Lookup(-2077006235), source.GetType()));
            }
            stream = bitmap.ToRgb24Stream();
        }
        stream.Position = 0L;
        return stream;
    }

    /// <summary>
    /// Reopens the stream of aahs() in a new ByteReader3 built with etwy() and stores a FrameMarker
    /// holding the stream's length in the copy's item collection.
    /// </summary>
    internal ByteReader3 CreateTrimmedCopy()
    {
        Stream stream = OpenStream(aahs());
        ByteReader3 copy = new ByteReader3(stream, etwy());
        copy.etwy().Items()[StringTable2.Lookup(-2077001874)] = new FrameMarker(stream.Length);
        return copy;
    }

    internal void SetSink(DocumentLoader value)
    {
        sink = value;
    }

    /// <summary>
    /// Removes trailing CR and LF bytes that lie after the start offset from aaho(). For example,
    /// length 10 with bytes 8 and 9 as CR LF ends at position 6, so the length becomes 8. The byte
    /// at start is never removed, because the range test fails before its value is read. The stream
    /// is rewound afterwards.
    /// </summary>
    private void TrimTrailingNewLines()
    {
        long start = aaho();
        if (start < etwz().Length)
        {
            long position = etwz().Length - 1L;
            int value;
            bool more;
            // The loop always reads one byte before testing. position is decremented before the
            // range check, so after it exits position + 1 is the last byte to keep.
            do
            {
                etwz().Position = position;
                value = etwz().ReadByte();
                position--;
                more = position >= start;
                if (more)
                {
                    more = value == 10 || value == 13;
                }
            } while (more);
            etwz().Position = 0L;
            // The length only changes when at least one trailing newline was found.
            if (position + 2L < etwz().Length)
            {
                etwz().SetLength(position + 2L);
            }
        }
    }

    /// <summary>
    /// Timing is copied into the target before decoding. ImageEntry decoders read settings from the
    /// source when it is a TrimmingStream, otherwise from this reader. The stream from OpenStream
    /// is disposed when Decode returns.
    /// </summary>
    private BitmapSourceBase Decode(Descriptor descriptor, BitmapSourceBase target, BitmapSourceBase source)
    {
        DecoderBase3 decoder = resolver.CreateHandler(descriptor);
        ApplyTiming(decoder, target);
        using (Stream stream = OpenStream(source))
        {
            if (decoder is ImageEntry)
            {
                decoder.ApplySettings((source as TrimmingStream)?.etwy() ?? etwy());
            }
            BitmapSourceBase result = decoder.ReadImage(stream);
            if (decoder.IsStreamable())
            {
                SetModified(true);
                SetMetadata(decoder.Resources());
            }
            return result;
        }
    }

    /// <summary>
    /// Acts only for Media decoders when this reader holds a Descriptor under the looked-up key
    /// whose ctfy matches the looked-up value. It then copies this reader's timing item into
    /// settings when settings lack one or hold a FrameTiming whose bzec is zero.
    /// </summary>
    private void ApplyTiming(DecoderBase3 decoder, NamedItemCollection settings)
    {
        if (decoder.cpfy() == EntryKind.Media && etwy().Items().ContainsKey(StringTable2.Lookup(-2077001845)) && ((Descriptor)etwy().Items()[StringTable2.Lookup(-2077001845)]).ctfy() == StringTable2.Lookup(-2076964740))
        {
            if (!settings.Items().ContainsKey(StringTable2.Lookup(-2077007218)))
            {
                settings.Items().Add(StringTable2.Lookup(-2077007218), etwy().Items()[StringTable2.Lookup(-2076915861)]);
                return;
            }
            if (((FrameTiming)settings.Items()[StringTable2.Lookup(-2077007218)]).bzec() == 0L)
            {
                settings.Items()[StringTable2.Lookup(-2077007218)] = etwy().Items()[StringTable2.Lookup(-2076915861)];
            }
        }
    }
    #endregion
}
