/*
 * Lays out the nodes of one line of a paragraph and measures widths up to break points.
 * ApplyParagraphAlignment packs the nodes against the left or right edge, then handles the
 * oversized case, then measures the free space. It spends that space in one of three ways:
 * per-item indent distribution when a LayoutMode2 is set, justification or kashida helpers, or a
 * shift of every node. FindBreakWidth, MeasureNodesToAnchor and ComputeLineMetrics walk a node
 * chain forward through farv() and keep only the width that lies before the last breakable node,
 * with IsBreakableNode deciding which nodes count. Node positions are written in place through
 * aqhz(), so the packing step must run before any shifting or distribution.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

/// <summary>
/// Aligns lines of text.
/// </summary>
internal sealed partial class ParagraphLayout2
{
    /// <summary>
    /// Positions the nodes of a line according to the paragraph alignment.
    /// </summary>
    internal static void ApplyParagraphAlignment(ParagraphContext p)
    {
        // Lines whose first node type passes adzr are left exactly as laid out, with no packing or
        // alignment.
        if (NodeTypes.adzr(p.bdcc().fkvs))
            return;

        // The same flag picks the packing direction here and later flips the sign of center and
        // right shifts.
        bool isRightToLeft = p.bajr();
        if (isRightToLeft)
            PackNodesRight(p);
        else
            PackNodesLeft(p);
        // Packing runs first because AlignOversizedParagraph and every later branch shift the
        // nodes from their packed positions.
        if (AlignOversizedParagraph(p))
            return;

        int freeSpace = GetFreeSpace(p);

        // With a layout mode set, the free space is spread over measured items and the alignment
        // switch below is skipped.
        if (p.bdcv() != LayoutMode2.None)
        {
            var distributedItems = ComputeLineMetrics(p.bdbp(), p.bdbs(), p.bdcv());
            // Example: freeSpace -30 and fbql() 20 give shiftFirstLine -10, so extraIndent is -20
            // and the second pass spreads the remaining -10 over the fbqn() items.
            var shiftFirstLine = freeSpace + distributedItems.fbql();
            var extraIndent = -shiftFirstLine > 0 ? -distributedItems.fbql() : freeSpace;
            // Each distribution runs only when its total is positive, because DistributeToNode
            // divides by that total.
            if (distributedItems.fbql() > 0)
                DistributeIndent(p, extraIndent, distributedItems.fbqk(),
                    distributedItems.fbql());
            if (distributedItems.fbqo() > 0 && -shiftFirstLine > 0)
                DistributeIndent(p, shiftFirstLine, distributedItems.fbqn(),
                    distributedItems.fbqo());

            return;
        }

        // When there is no positive free space, Left is used and the line keeps its packed
        // positions.
        ParagraphAlignment align = freeSpace > 0 ? GetAlignment(p) : ParagraphAlignment.Left;
        switch (align)
        {
            case ParagraphAlignment.Justify:
            case ParagraphAlignment.ThaiDistributed:
            // Distributed lines in right-to-left mode go to the justification helper, while
            // left-to-right ones use DistributeEvenly below.
            case ParagraphAlignment.Distributed when isRightToLeft:
                JustificationHelper.bzxo(p);
                break;
            case ParagraphAlignment.ArabicLowKashida:
            case ParagraphAlignment.ArabicMediumKashida:
            case ParagraphAlignment.ArabicHighKashida:
            {
                // Kashida alignment is applied only when both checks pass; otherwise the line
                // stays packed.
                if (p.bjus().asra() && JustificationHelper.bzxs(p.bdcb()))
                {
                    KashidaLayout.ApplyKashidaAlignment(p, align, freeSpace);
                }
                break;
            }
            case ParagraphAlignment.Distributed:
                DistributeEvenly(p, freeSpace);
                break;
            case ParagraphAlignment.Left:
                break;
            case ParagraphAlignment.Center:
            case ParagraphAlignment.MathElementCenterAsGroup:
            {
                // Negating first means a right-to-left line moves toward the left edge. Integer
                // halving truncates toward zero, so 41 becomes 20 and -41 becomes -20.
                if (isRightToLeft)
                    freeSpace = -freeSpace;
                freeSpace /= 2;
                ShiftNodes(p.bdbp(), freeSpace);
                break;
            }
            case ParagraphAlignment.Right:
            {
                if (isRightToLeft)
                    freeSpace = -freeSpace;
                ShiftNodes(p.bdbp(), freeSpace);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the width of the line up to its last break opportunity.
    /// </summary>
    internal static int FindBreakWidth(LayoutNode11 walkFrom, LayoutNode11 walkTo, bool removeTrailingWhitespace, bool countNonShapeDecors,
        out LayoutNode11 alignableShape, out LayoutNode11 breakNode)
    {
        // naturalWidth collects width since the last break. trailingWhitespaceLength, despite its
        // name, collects the width up to and including the last break node, and that is the value
        // returned.
        int naturalWidth = 0;
        int trailingWhitespaceLength = 0;
        bool hasVisibleContent = false;

        alignableShape = null;
        breakNode = null;

        bool keepWalking = true;
        var node = walkFrom;
        // The walk includes walkTo itself and stops early on a null node. Example: widths 10
        // (break), 5, 7 (break), 3 return 22, and the trailing 3 is dropped.
        while (keepWalking)
        {
            if (node == walkTo)
                keepWalking = false;
            if (node == null)
                break;

            // Nodes failing fari() add no width and are skipped entirely.
            if (node.fari())
            {
                if (node.fkwg)
                {
                    hasVisibleContent = true;
                    naturalWidth += node.aqhu();
                }
                else
                {
                    if (node.fkwc == removeTrailingWhitespace)
                        hasVisibleContent = true;
                    if (alignableShape == null && JustificationHelper.bzxr(node))
                    {
                        naturalWidth += node.aqhu();
                    }
                    else if (node.fkvs == 12803)
                    {
                        naturalWidth += node.aqhu();
                        alignableShape = null;
                        breakNode = null;
                    }
                    else
                    {
                        naturalWidth += node.aqhu();
                        if (alignableShape == null && node.farm() == null)
                            alignableShape = node;

                        // Nodes with a non-null farm() add width but never become break
                        // candidates.
                        if (node.farm() == null)
                        {
                            // A whitespace node whose fkwc differs from removeTrailingWhitespace
                            // acts as a break once visible content has been seen, even if
                            // IsBreakableNode rejects it.
                            bool fakeBreak = hasVisibleContent && node.fatc() &&
                                             node.fkwc != removeTrailingWhitespace;
                            if (IsBreakableNode(node) || fakeBreak)
                            {
                                breakNode = node;
                                trailingWhitespaceLength += naturalWidth;
                                naturalWidth = 0;
                            }
                        }
                    }
                }
            }

            node = node.farv();
        }

        if (countNonShapeDecors && breakNode != null)
        {
            // Removes the width of the break node's character at index fkvw - 1 from the result.
            trailingWhitespaceLength -= breakNode.cciu(breakNode.fkvw - 1);
        }

        // A SpecialCharRun break node contributes its own computed width on top of its measured
        // width.
        if (breakNode != null && breakNode.fkvs == 11799)
        {
            trailingWhitespaceLength += ((SpecialCharRun)breakNode).ComputeWidth();
        }

        return trailingWhitespaceLength;
    }

    internal static int MeasureFromAnchor(ParagraphContext p, CacheKey2 ip, LineLayoutState state)
    {
        // The conversion adjustment is measured only for a fresh key; otherwise nothing is added.
        int convAdd = ip.IsFresh() ? ObjectMeasurer.caju(p, ip.GetKey().atex().fasd()) : 0;
        return MeasureNodesToAnchor(p.bdbp(), ip.GetKey(), ip.IsMatch(), state, convAdd);
    }

    internal static int MeasureNodesToAnchor(LayoutNode11 br, CursorPosition2 cursor, bool removeLastChar, LineLayoutState state, int adjust)
    {
        LayoutNode11 anchor = cursor.atex();
        int width = 0;
        int breakWidth = 0;
        LayoutNode11 breakNode = null;
        // The walk stops before the anchor, so the anchor's own width is never summed here.
        // InlineFactory nodes take their width from the layout state instead of aqhu().
        for (var node = br; node != anchor && node != null; node = node.farv())
        {
            if (node.fari())
            {
                InlineFactory inline = node as InlineFactory;
                width += inline == null ? node.aqhu() : state.awpg(inline);
                if (IsBreakableNode(node))
                {
                    breakWidth = width;
                    breakNode = node;
                }
            }
        }

        bool anchorIsBreakable = IsBreakableNode(anchor);
        // Zero means no break opportunity lies before or at the anchor.
        if (breakNode == null && !anchorIsBreakable)
            return 0;
        // A breakable anchor overrides any earlier break, and breakWidth becomes the full width
        // before the anchor.
        if (anchorIsBreakable)
        {
            breakNode = anchor;
            breakWidth = width;
            if (NodeTypes.adzi(breakNode.fkvs))
                breakWidth += MeasureCursorWidth(cursor);
        }

        if (removeLastChar)
        {
            // The character removed is the cursor's index inside a breakable anchor, or else the
            // last character (fkvx - 1) of the earlier break node.
            int removeIdx = anchorIsBreakable ? cursor.atey() : breakNode.fkvx - 1;
            breakWidth -= breakNode.cciu(removeIdx);
        }

        breakWidth += adjust;

        if (cursor.atex().fkvs == 11799)
        {
            breakWidth += ((SpecialCharRun)cursor.atex()).ComputeWidth();
        }

        return breakWidth;
    }

    private static int MeasureCursorWidth(CursorPosition2 cursor)
    {
        // When atfd() holds, the whole anchor width counts; otherwise the widths of characters 0
        // through atey() are summed, so atey() 2 sums three characters.
        if (cursor.atfd())
            return cursor.atex().aqhu();
        int width = 0;
        for (int index = 0; index <= cursor.atey(); index++)
            width += cursor.atex().cciu(index);
        return width;
    }

    /// <summary>
    /// Aligns a paragraph whose nodes do not fit into the available space.
    /// </summary>
    /// <remarks>
    /// Returns true only if the paragraph was moved.
    /// </remarks>
    private static bool AlignOversizedParagraph(ParagraphContext p)
    {
        // Only contexts passing bdba are handled here; for all others the caller goes on with
        // normal alignment.
        if (!ParagraphContext.bdba(p))
            return false;

        LayoutNode11 nodeFrom = p.bdcc();
        // A negative value means the first node is wider than the context.
        var startPageOnly = p.aqhu() - nodeFrom.aqhu();
        var align = GetAlignment(p);
        int freeSpace = NodeSpacing.ajpj(p);

        if (startPageOnly < 0)
        {
            int rightSpace = NodeSpacing.ajpk(p);

            // Example for Center: startPageOnly -40, rightSpace 10 and freeSpace 6 give (-40 + 10
            // - 6) / 2 = -18, clamped by Math.Max to -6. Alignments without a case shift by the
            // unchanged startPageOnly.
            switch (align)
            {
                case ParagraphAlignment.Left:
                    startPageOnly = -freeSpace;
                    break;
                case ParagraphAlignment.Right:
                    startPageOnly += rightSpace;
                    break;
                case ParagraphAlignment.Center:
                case ParagraphAlignment.MathElementCenterAsGroup:
                    startPageOnly = Math.Max((startPageOnly + rightSpace - freeSpace) / 2, -freeSpace);
                    break;
            }

            ShiftNodes(p.bdbp(), startPageOnly);
            return true;
        }

        // Both branches shift and return true for any alignment, including ones the switch does
        // not list.
        if (freeSpace < 0)
        {
            switch (align)
            {
                case ParagraphAlignment.Left:
                    startPageOnly = -freeSpace;
                    break;
                case ParagraphAlignment.Center:
                {
                    startPageOnly = startPageOnly / 2 - freeSpace;
                    break;
                }
                case ParagraphAlignment.Right:
                {
                    startPageOnly += -freeSpace;
                    break;
                }
                case ParagraphAlignment.MathElementCenterAsGroup:
                {
                    // The half offset is raised to at least -freeSpace, so the group is never
                    // placed further left than that bound.
                    startPageOnly = startPageOnly / 2;
                    if (startPageOnly < -freeSpace)
                        startPageOnly = -freeSpace;
                    break;
                }
            }

            ShiftNodes(p.bdbp(), startPageOnly);
            return true;
        }

        return false;
    }

    private static void ShiftNodes(LayoutNode11 node, int freeSpace)
    {
        // Nodes are visited through farz(), and each one's brpo() is moved by the same signed
        // amount.
        for (LayoutNode11 current = node; current != null; current = current.farz())
            current.aqhz(current.brpo() + freeSpace);
    }

    /// <summary>
    /// Returns the free space of the line.
    /// </summary>
    private static int GetFreeSpace(ParagraphContext container)
    {
        LayoutNode11 breakNode;
        int position;
        var lineDirection = container.bajr();
        breakNode = null;

        bool joinTabsToWhitespaces = NodeTypes.adzk(container.bdbs().fkvs);

        // The search runs backward from bdbr() through fasc() and stops at the first breakable
        // node, or at a whitespace node whose fkwc differs from the direction flag when adzk
        // accepts the bdbs() type.
        for (var node = container.bdbr(); node != null; node = node.fasc())
        {
            if (IsBreakableNode(node))
            {
                breakNode = node;
                break;
            }
            else if (joinTabsToWhitespaces && node.fatc() && node.fkwc != lineDirection)
            {
                breakNode = node;
                break;
            }
        }

        if (breakNode == null)
        {
            // Without a break node, the used extent is taken as the full width in right-to-left
            // mode, or as zero otherwise.
            position = lineDirection ? container.aqhu() : 0;
        }
        else
        {
            position = lineDirection ? breakNode.brpo() : breakNode.didb();
            // When bdcz() holds, the width of the break node's character at fkvw - 1 is not
            // treated as used space.
            if (container.bdcz())
                position -= breakNode.cciu(breakNode.fkvw - 1);
        }

        var last = container.bdbr();
        if (last.fkvs == 11799)
        {
            position += ((SpecialCharRun)last).ComputeWidth();
        }

        // Example for left-to-right: a context width of 500 and a break node ending at 420 leave
        // 80. In right-to-left mode the break node's start position is returned directly.
        return lineDirection ? position : container.aqhu() - position;
    }

    internal static int MeasureSpanByMode(LayoutNode11 walkFrom, LayoutNode11 walkTo, LayoutMode2 mode)
    {
        return ComputeLineMetrics(walkFrom, walkTo, mode).fbqp();
    }

    internal static int MeasureSpanWidth(LayoutNode11 walkFrom, LayoutNode11 walkTo)
    {
        return ComputeLineMetrics(walkFrom, walkTo, LayoutMode2.Natural).fbqm();
    }

    private static LineMetrics ComputeLineMetrics(LayoutNode11 walkFrom, LayoutNode11 walkTo, LayoutMode2 mode)
    {
        var breakItems = new UniqueSet<LayoutNode11>();
        float breakWidth = 0f;
        float breakStretch = 0f;
        List<IMeasurable> pendingItems = new();
        float width = 0f;
        float stretch = 0f;
        var extentItems = new UniqueSet<LayoutNode11>();
        float extentWidth = 0f;
        var node = walkFrom;
        bool firstNodeInitiated = false;
        // The do-while handles walkFrom and walkTo inclusively, and it also stops when farv()
        // returns null.
        do
        {
            // Nothing is accumulated until a node passes adzi or fate(); that node itself only
            // arms counting and adds no width.
            if (firstNodeInitiated)
            {
                switch (node.fkvs)
                {
                    case 10754:
                        // Items of type 10754 with a non-null farm() are not measured.
                        if (node.farm() != null)
                        {
                            break;
                        }

                        var item = (IMeasurable)node;
                        width += item.akaq(mode);
                        stretch += item.ccis(mode);
                        pendingItems.Add(item);
                        break;

                    // Type 12803 discards every total and break found so far and re-arms the start
                    // condition, so metrics come only from after the last such node.
                    case 12803:
                        width = 0f;
                        stretch = 0f;
                        pendingItems.Clear();
                        breakWidth = 0f;
                        breakStretch = 0f;
                        breakItems.eidz();
                        firstNodeInitiated = false;
                        break;

                    default:
                        // Pending width, stretch and items are committed only at a break, so items
                        // after the last break are not reported.
                        if (IsBreakableNode(node))
                        {
                            breakWidth = width;
                            breakStretch = stretch;
                            foreach (var pendingItem in pendingItems)
                            {
                                breakItems.eidy((LayoutNode11)pendingItem);
                            }

                            pendingItems.Clear();
                        }

                        break;
                }
            }
            else
            {
                firstNodeInitiated = NodeTypes.adzi(node.fkvs) || node.fate();
            }

            // Extent items are checked on every node, whether or not counting has started and
            // whether or not a break follows. Only positive widths are recorded.
            if (node.fkvs == 9217)
            {
                var extent = node as ExtentItem;
                if (extent != null)
                {
                    float extentPart = extent.akaq(mode);
                    if (extentPart > 0f)
                    {
                        extentWidth += extentPart;
                        extentItems.eidy(extent);
                    }
                }
            }

            if (node == walkTo)
                break;
            node = node.farv();
        } while (node != null);

        // Rounding is away from zero, so a width of 2.5 becomes 3 and -2.5 becomes -3.
        return new LineMetrics(
            breakItems,
            (int)Math.Round(breakWidth, MidpointRounding.AwayFromZero),
            (int)Math.Round(breakStretch, MidpointRounding.AwayFromZero),
            extentItems,
            (int)Math.Round(extentWidth, MidpointRounding.AwayFromZero));
    }

    internal static void PackNodesLeft(ParagraphContext p)
    {
        LayoutNode11 first = p.bdbq();
        // previousEnd is where the next node starts. Nodes failing farj() are placed end to end,
        // and nodes passing it keep their position without advancing it.
        int previousEnd = first == p.bdbq() ? 0 : first.fart().didb();
        for (var node = first; node != null; node = node.fasa())
        {
            if (!node.farj())
            {
                node.aqhz(previousEnd);
                previousEnd = node.didb();
            }
        }
    }

    /// <summary>
    /// Packs the nodes from the right edge of the line.
    /// </summary>
    private static void PackNodesRight(ParagraphContext p)
    {
        LayoutNode11 trailingStart = null;
        bool hasContent = false;
        bool joinTabsToWhitespaces = NodeTypes.adzk(p.bdbs().fkvs);
        // Placement starts at the context's right extent, and each node is put so that it ends
        // where the previous one began.
        int position = p.didb() - p.brpo();
        for (var node = p.bdbq(); node != null; node = node.fasa())
        {
            if (node.farj())
                continue;
            // Until a node with type other than 0 has been placed, whitespace nodes with fkwc
            // false are held back, unless adzk accepts the bdbs() type. trailingStart ends up as
            // the last node held back.
            if (joinTabsToWhitespaces || hasContent || !node.fatc() || node.fkwc)
            {
                if (node.fkvs != 0)
                    hasContent = true;
                node.aqhz(position - node.aqhu());
                position = node.brpo();
                continue;
            }

            trailingStart = node;
        }

        if (trailingStart != null)
        {
            // Held-back nodes are walked backward from trailingStart and laid out rightward
            // starting at the right extent, so they begin past the packed content.
            int offset = p.didb() - p.brpo();
            for (var node = trailingStart; node != null; node = node.fasc())
            {
                if (node.farj())
                    continue;
                node.aqhz(offset);
                offset += node.aqhu();
            }
        }
    }

    private static void DistributeIndent(ParagraphContext p, int freeSpace, UniqueSet<LayoutNode11> items, int totalWidth)
    {
        // The start is the first node's ajoz() edge in right-to-left mode, or its brpo()
        // otherwise.
        int position = p.bajr() ? NodeSpacing.ajoz(p.bdbq()) : p.bdbq().brpo();
        for (var node = p.bdbq(); node != null; node = node.fasa())
        {
            if (node.fkvs == 10754 || node.fkvs == 9217)
            {
                // The node is adjusted before it is repositioned, so its new size is used when the
                // next position is computed.
                if (items.eiea(node))
                {
                    DistributeToNode(p.bdcv(), freeSpace, totalWidth, node, items.eiec());
                }
            }

            if (p.bajr())
            {
                // In right-to-left mode each node ends at the running position, and the position
                // then moves to its brpo().
                node.aqhz(position - NodeSpacing.ajpa(node));
                position = node.brpo();
            }
            else
            {
                node.aqhz(position);
                position = NodeSpacing.ajoz(node);
            }
        }
    }

    /// <summary>
    /// Callers pass a positive totalWidth, and nodes with zero or negative width in this mode are
    /// left unchanged.
    /// </summary>
    private static void DistributeToNode(LayoutMode2 mode, int freeSpace, int totalWidth, LayoutNode11 node, int itemCount)
    {
        float width = node.akaq(mode);
        if (width <= 0)
            return;
        // Example: width 30, freeSpace 60 and totalWidth 90 give 20, and a 10754 node with fkvx 4
        // gets 5. The share is truncated to int.
        float share = width * freeSpace / totalWidth;
        if (node.fkvs == 10754)
            share /= node.fkvx;
        if (node.fkvs == 9217)
            share /= itemCount;

        SpacingDistributor.AdjustElement(node, (int)share);
    }

    private static void DistributeEvenly(ParagraphContext p, int freeSpace)
    {
        LayoutNode11 lastSpace;
        var first = p.bdbq();
        // The gap per space is computed once, and every space node in the walk is widened by that
        // same amount.
        int wordAdd = ComputeWordGap(p, first, freeSpace);
        var position = first.brpo();
        lastSpace = null;

        for (var node = first; node != null; node = node.fasa())
        {
            node.aqhz(position);
            if (IsSpaceNode(node))
            {
                node.fare(wordAdd);
                lastSpace = node;
            }

            // The position advances to the node's ajoz() edge after any widening, so later nodes
            // move right by the widths added so far.
            position = NodeSpacing.ajoz(node);
        }

        // After placement, the last space's fkvy is reduced by wordAdd; node positions are not
        // recomputed.
        if (lastSpace != null)
            lastSpace.fkvy -= wordAdd;
    }

    private static int ComputeWordGap(ParagraphContext p, LayoutNode11 first, int freeSpace)
    {
        int islands = 0;
        // Counts whitespace characters, not nodes, starting from the node dtrn returns. A 10754
        // node equal to bydc() is excluded.
        for (var node = ElementCursor.dtrn(first, p.bdbs()); node != null; node = node.fasa())
        {
            if (IsSpaceNode(node))
            {
                if (!(node.fkvs == 10754 && p.bydc() == node))
                    islands += node.fkvu.Length;
            }
        }

        // One or zero spaces give no gap. Example: 5 spaces and freeSpace 100 give 100 / 4 = 25,
        // and integer division drops any remainder.
        if (islands <= 1)
            return 0;
        return freeSpace / (islands - 1);
    }

    private static bool IsSpaceNode(LayoutNode11 node)
    {
        // A space node needs dwlf to accept its text, a type that adzk rejects, and a type other
        // than 0.
        return StringHelper.dwlf(node.fkvu) && !NodeTypes.adzk(node.fkvs) &&
               node.fkvs != 0;
    }

    internal static bool IsBreakableNode(LayoutNode11 n)
    {
        // A node is breakable unless it is whitespace whose fary() cannot stretch, has a type
        // accepted by adzk, passes farj(), or has type 0 or 10528.
        return !(
            (n.fatc() && !ParagraphLayouter2.CanStretchSpaces(n.fary()))
            || NodeTypes.adzk(n.fkvs)
            || n.farj()
            || n.fkvs == 0
            || n.fkvs == 10528
        );
    }

    internal static ParagraphAlignment GetAlignment(ParagraphContext p)
    {
        // For contexts passing bdba, the alignment comes from the math element behind the first
        // node; the casts assume that node structure.
        if (ParagraphContext.bdba(p))
        {
            return ((OfficeMathElement)((TextboxNode)p.bdcc()).GetNodeAdapter()).GetParagraphAlignment();
        }

        // When bdcz() holds, Justify is forced regardless of the paragraph's own alignment.
        return p.bdcz() ? ParagraphAlignment.Justify : p.bdbl().dnge().bhzf();
    }

    private sealed partial class LineMetrics
    {
        private readonly UniqueSet<LayoutNode11> breakItems;
        private readonly int breakWidth;
        private readonly int breakStretch;
        private readonly UniqueSet<LayoutNode11> extentItems;
        private readonly int extentWidth;
        /// <summary>
        /// Sum of fbql() and fbqo(), set once in the constructor.
        /// </summary>
        private readonly int totalWidth;

        internal LineMetrics(UniqueSet<LayoutNode11> breakItems, int breakWidth, int breakStretch, UniqueSet<LayoutNode11> extentItems,
            int extentWidth)
        {
            this.breakItems = breakItems;
            this.breakWidth = breakWidth;
            this.breakStretch = breakStretch;
            this.extentItems = extentItems;
            this.extentWidth = extentWidth;
            // totalWidth is derived last, after the other fields are assigned.
            totalWidth = fbql() + fbqo();
        }
    }
}
