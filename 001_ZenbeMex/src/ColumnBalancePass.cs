/*
 * Handles one hidden BoxInfo line per Process call. It first settles the line's visibility, then
 * walks the line's ColumnNode children and lets m_solver handle each cell; when the solver reports
 * nothing, it may queue a NodeRunSet splitter and merges the node with the one eiwf(true) returns.
 * m_lastClosedLine carries the line from Process into JoinTables and BalanceLastLine, so those
 * helpers depend on Process having set it. m_splitters accumulates entries across calls, while
 * m_savedDepth is cleared at the start of each Process and is otherwise only read and written by
 * callers.
 */
using System;

internal sealed class ColumnBalancePass : LayoutPassBase
{
    private BoxInfo m_lastClosedLine;
    private readonly LayoutSolver m_solver = new LayoutSolver();
    private readonly NodeQueue m_splitters = new NodeQueue();
    /// <summary>
    /// int.MinValue is the "no depth" sentinel that HasSavedDepth checks.
    /// </summary>
    private int m_savedDepth = int.MinValue;

    internal ColumnBalancePass(LayoutContext context) : base(context) { }

    internal override void Process(LayoutEntity gobj)
    {
        BoxInfo line = (BoxInfo)gobj;
        if (line.GetVisible())
        {
            return;
        }

        // Visible lines return before this point, so every line that gets here is bracketed by
        // NotifyAdded and the NotifyRemoved at the end.
        LayoutEntity.NotifyAdded(line);

        this.ResetSavedDepth();

        // JoinTables and BalanceLastLine read the line from this field, so it must be set before
        // they run.
        m_lastClosedLine = line;
        line.epqf();

        if (UpdateVisibility(line))
        {
            // Captured before syncing and joining. Below, it is hidden if it still has a story but
            // ends up with no children.
            BoxInfo prevLine = line.epqg();

            HeaderFooterStory.SyncStories(line);
            this.JoinTables();
            this.CheckBalance();

            if (line.epqm(false) != null && line.epqy().dmql())
                this.JoinTables();

            if (prevLine != null && prevLine.HasStory() && prevLine.HasNoChildren())
                prevLine.SetVisible(false);

            if (line.HasStory())
            {
                NodeRelocator.eypp(line);
                line.SetVisible(true);
            }
        }

        LayoutEntity.NotifyRemoved(line);
    }

    internal int GetSavedDepth()
    {
        return m_savedDepth;
    }

    internal void SetSavedDepth(int value)
    {
        m_savedDepth = value;
    }

    internal bool HasSavedDepth()
    {
        return m_savedDepth != int.MinValue;
    }

    internal bool IsCurrentNode(BoxInfo line)
    {
        return m_lastClosedLine != null && line == m_lastClosedLine;
    }

    private void JoinTables()
    {
        BoxInfo line = m_lastClosedLine;
        ColumnNode table = null;

        // Walks from epqr() along eiwf(true) while the nodes belong to this line and have a story.
        // A node handled by TryBalanceTable, or one without a story, resets table to null, so the
        // next iteration starts again from epqr(). The walk ends when the line loses its story or
        // no node of this line follows.
        while (table == null || table.HasStory())
        {
            table = table == null ? line.epqr() : table.eiwf(true);
            if (table == null || table.Parent() != line)
                break;

            if (this.TryBalanceTable(table) || !table.HasStory())
            {
                table.HasStory();
                table = null;
            }

            if (line.HasStory() == false)
                break;
        }
    }

    private void CheckBalance()
    {
        if (agwf().GetMetrics().aspy() || !agwf().GetMetrics().asrc())
            return;

        this.BalanceLastLine();
    }

    private void BalanceLastLine()
    {
        m_lastClosedLine.blbd();
    }

    private bool TryBalanceTable(ColumnNode table)
    {
        if (table.eixd() == false) return false;
        return BalanceTable(table);
    }

    private bool BalanceTable(ColumnNode table)
    {
        table.eiwh();
        table.eiwg(false);
        // rkey is read after eiwh() and eiwg(false) have run. The same value is reused for every
        // cell passed to m_solver and for MergeWithPrevious.
        int rkey = table.Height();
        for (ColumnNode cell = table;
                cell != null && cell.eiwj() == table; cell = cell.eiwk())
        {
            var hasBookmarkAnchors = cell.HasNoChildren() && cell.blbd() == null
                                                && cell.blbe() == null;

            // Flagged cells are shown and skipped without asking the solver. So are empty cells
            // that have no blbd or blbe flow and report eixm or cqvn.
            if (cell.eixj() || (hasBookmarkAnchors && (cell.eixm() || cell.cqvn())))
            {
                cell.SetVisible(true);
                continue;
            }

            // Returning true here makes JoinTables restart its walk. A cell left without a story
            // returns false before any splitting or merging happens.
            if (m_solver.fale(cell, rkey))
            {
                return true;
            }

            if (!cell.HasStory())
            {
                return false;
            }
        }

        // CanSplitTable may change eiwg even when it returns false.
        if (table.cqvs() == false && CanSplitTable(table))
        {
            NodeRunSet rowSplitter = new NodeRunSet(table);
            m_splitters.cupo(rowSplitter);
        }

        MergeWithPrevious(table, rkey);
        return false;
    }

    private static bool CanSplitTable(ColumnNode table)
    {
        if (table.cqvs() == true)
            return false;

        if (table.eiwv() == true)
            return false;

        SectionLayout sect = table.blbf().dxqy();
        bool fail = (table.eiws() == false || sect == null || sect.dxqt() == false);

        if (fail == false)
            fail = (sect.dxra().exgd() != ZenbeMex.SectionStart.Continuous &&
                    table.eixe().HasNoChildren() == false);

        if (fail) return false;

        // Set before the remaining checks, to the smaller of the room below the node in eiwm() and
        // the tallest cell span. Example: epqp 900, Y 600 and spans 120 and 340 give min(300, 340)
        // = 300.
        table.eiwg(Math.Min(table.eiwm().epqp() - table.Y(),
                                 GetMaxExtent(table, true)));

        if (table.eixj())
            return false;

        if (LayoutSettings.IsPrimaryLayout((DocumentNode)table.blbf()) == false)
            return false;

        if (table.eixe() == table)
            return false;

        if (table.eiww() == false) return false;

        return true;
    }

    /// <summary>
    /// Returns 0 for a null row. Spans of 120, 300 and 180 give 300.
    /// </summary>
    internal static int GetMaxExtent(ColumnNode row, bool respectPreferred)
    {
        int result = 0;
        for (ColumnNode cell = row;
            cell != null && cell.eiwj() == row; cell = cell.eiwk())
        {
            result = Math.Max(result, LayoutMeasurer.GetNodeSpan(cell, respectPreferred));
        }
        return result;
    }

    /// <summary>
    /// Returns whether Process should go on. Lines that do not start a new story continue. An empty
    /// line is hidden and continues when its previous line is not eprc, is shown and stops when it
    /// is, and stops when there is no previous line. A non-empty eprc line loses its epqi() content
    /// and its epqf and epqm links, is shown, and stops. Other lines continue.
    /// </summary>
    internal static bool UpdateVisibility(BoxInfo line)
    {
        if (!line.StartsNewStory())
            return true;

        if (line.HasNoChildren())
        {
            BoxInfo prevLine = line.epqg();
            if (prevLine != null)
            {
                bool retval = (!prevLine.eprc());
                if (retval)
                {
                    line.SetVisible(false);
                    return retval;
                }
                else
                {
                    line.SetVisible(true);
                    return retval;
                }
            }
            else
                return false;
        }
        else if (line.eprc())
        {
            if (!line.HasNoChildren())
            {
                line.epqi().Detach(null);
            }
            line.epqf((LayoutRow)null);
            line.epqm((LayoutRow)null);

            line.SetVisible(true);
            return false;
        }
        else
            return true;
    }

    private void ResetSavedDepth()
    {
        m_savedDepth = int.MinValue;
    }

    private static void MergeWithPrevious(ColumnNode gcell, int grkey)
    {
        // Nothing happens when eiwf(true) gives no node, when both nodes share GetParent(), or
        // when MergeContextualSpacing has already merged them.
        ColumnNode lcell = gcell.eiwf(true);
        if (lcell == null)
            return;

        if (lcell.GetParent() == gcell.GetParent())
            return;

        if (MergeContextualSpacing(gcell, lcell))
            return;

        bool tross = CanMoveCell(gcell, lcell);

        // A movable cell under a different Parent gets new columns, attached to the line dgzk
        // returns. An unmovable cell under the same Parent goes to epqf of its eiwm(). Every other
        // combination goes to egql with the key from BalanceTable.
        if (tross && lcell.Parent() != gcell.Parent())
        {
            ColumnNode ncell = CloneColumns(gcell);

            LayoutEntity parentLine = ContextLookup.dgzk(lcell);
            if (parentLine != null)
                parentLine.Attach(ncell);
        }
        else if (!tross && lcell.Parent() == gcell.Parent())
            lcell.eiwm().epqf(gcell);
        else
            LayoutUpdater2.egql(gcell, lcell, grkey);

        if (tross && gcell.blbd() != null)
            RefreshEndnotes(gcell, lcell);
    }

    private static void RefreshEndnotes(ColumnNode gcell, ColumnNode lcell)
    {
        if (gcell.GetDocumentNode().IsModernLayout() == false && LayoutSettings.HasHeaderFooter(gcell.GetParent()) == false)
            return;

        if (gcell.GetDocumentNode().IsModernLayout() == false && gcell.blbf().dxra().exhl() == ZenbeMex.Notes.FootnotePosition.BeneathText)
            return;

        if (gcell.GetDocumentNode().IsModernLayout() == true && gcell.blbf().dxra().exgo() > 1)
            return;

        // The flow's height is read before its content is detached and is then subtracted from the
        // cell. A cell 700 high with a blbd 120 high becomes 580.
        int etcp = gcell.blbd().Height();

        LayoutNodeBase flow = lcell.GetLayoutDocument().embn().avkj(lcell, true);
        gcell.blbd().GetFirstElement().Detach(flow);

        gcell.SetHeight(gcell.Height() - etcp);
        gcell.SetVisible(true);
    }

    private static bool MergeContextualSpacing(ColumnNode gcell, ColumnNode lcell)
    {
        SectionLayout gsect = gcell.blbf();
        SectionLayout lsect = lcell.blbf();

        if (gsect.dxqy() != lsect) return false;

        if (lsect != null &&
                lsect.dxra().exgd() == ZenbeMex.SectionStart.NewColumn &&
                lsect.dxqt() == true)
        {
            ColumnNode firstCA = null;
            // firstCA is overwritten on every match, so it ends as the last qualifying cell in the
            // chain. The merge targets the cell after it.
            for (ColumnNode ga = gcell; ga != null; ga = ga.eiwk())
            {
                if (ga.eixj() == false && ga.HasNoChildren() == false)
                    firstCA = ga;
            }

            if (firstCA == null)
                return false;

            ColumnNode secondCA = firstCA.eiwk();
            if (secondCA == null)
                return false;

            MergeColumns(secondCA, lsect.dxqw());

            return true;
        }

        return false;
    }

    private static void MergeColumns(ColumnNode column, ColumnNode prev)
    {
        if (column == null)
            return;

        PropagateCells(MarkColumns(column, prev));
    }

    /// <summary>
    /// Reuses lcell when both cells share eiwm() and builds new columns otherwise. It then sets
    /// eiwh on the first exgo() cells to whether each one lies before position eiwq(), and returns
    /// the cell at eiwq(). Example: 3 columns and eiwq() 1 give true, false, false and return the
    /// second cell. The chain must hold at least exgo() cells.
    /// </summary>
    private static ColumnNode MarkColumns(ColumnNode gcell, ColumnNode lcell)
    {
        ColumnNode ncell = (gcell.eiwm() == lcell.eiwm()) ? lcell : CloneColumns(gcell);

        int accols = gcell.blbf().dxra().exgo();
        int ticol = gcell.eiwq();

        ColumnNode tcell = ncell, lastCell = null;
        for (int cn = 0; cn < accols; cn++)
        {
            tcell.eiwh((cn < ticol));
            if (cn == ticol)
                lastCell = tcell;
            tcell = tcell.eiwk();

        }

        return lastCell;
    }

    private static void PropagateCells(ColumnNode cell)
    {
        // Every node reachable through eiwl() gives its children and both note flows to cell.
        // Changed is raised once, after all of them have moved.
        for (ColumnNode t = cell.eiwl(); t != null; t = t.eiwl())
        {
            MoveChildren(t, cell);
            RebuildFlow(t.blbe(), cell);
            RebuildFlow(t.blbd(), cell);
        }

        cell.RaiseEvent(NodeKind5.Changed);
    }

    private static void RebuildFlow(LayoutNodeBase flow, ColumnNode cell)
    {
        if (flow == null || flow.GetFirstElement() == null)
            return;

        LayoutNodeBase nflow = (flow.Kind() == DocumentPartKinds.Footnote) ?
            cell.GetLayoutDocument().embn().avkj(cell, true) : cell.GetLayoutDocument().embo().avkj(cell, true);

        flow.GetFirstElement().Detach(nflow);
    }

    private static void MoveChildren(CompositeNode5 source, CompositeNode5 target)
    {
        if (source == null || target == null || source == target)
            return;

        LayoutEntity p = source.FirstChild();
        LayoutEntity h = source.LastChild();

        target.FirstChild();

        LayoutEntity st = p;
        while (st != null)
        {
            // The next entity is read before SetParent, so the walk does not rely on st's links
            // once st has moved.
            LayoutEntity nc_1 = st.NextEntity();
            st.SetParent(target);
            st = nc_1;
        }

        if (target.LastChild() == null)
            target.SetLastChild(h);

        if (source.FirstChild() != null)
            target.SetFirstChild(p);

        source.SetFirstChild(null);
        source.SetLastChild(null);
    }

    /// <summary>
    /// The cell may not move if eiwf() or eiwv() holds, if lcell's section lacks dxqt(), if a
    /// NewColumn start finds eixe() non-empty, or if a chained cell ends in the 10528 pattern. The
    /// room is epqp() minus Bottom(): with 1000 and 850, a visible eixk() item 120 high fits and
    /// one 200 high does not. With no visible item, any room that is not negative passes.
    /// </summary>
    private static bool CanMoveCell(ColumnNode gcell, ColumnNode lcell)
    {
        if (gcell.eiwf() == true)
            return false;

        if (lcell.blbf().dxqt() == false)
            return false;

        if (gcell.eiwv() == true)
            return false;

        if (lcell.blbf().dxra().exgd() == ZenbeMex.SectionStart.NewColumn &&
                gcell.eixe().HasNoChildren() == false)
            return false;

        for (ColumnNode c = gcell; c != null && c.eiwj() == gcell; c = c.eiwk())
        {
            if (EndsWithContentControl(c))
                return false;
        }

        int ccols = gcell.eiwm().epqp() - gcell.Bottom();
        if (ccols < 0)
            return false;

        LayoutCell tptr = lcell.eixk();
        if (tptr == null)
            return true;

        if (tptr.bvbs().GetVisible() == false)
            return true;

        int tw = (DocumentPartKinds.Line == tptr.Kind())?tptr.ContentHeight () :((RowNode)tptr).bain();

        return (tw <= ccols);
    }

    private static bool EndsWithContentControl(ColumnNode cell)
    {
        if (cell.LastChild() is ParagraphContext == false)
            return false;

        var val = ((ParagraphContext)cell.LastChild()).bdcb();
        if (NodeTypes.adzn(val.fkvs) == false)
            return false;

        var nval = SkipMarkers(val);
        if (nval == null)
            return false;

        if (nval.fkvs == 10528)
            return true;

        if (NodeTypes.adzp(nval.fkvs) == false)
            return false;

        nval = SkipMarkers(nval);
        if (nval == null)
            return false;

        return (nval.fkvs == 10528);
    }

    /// <summary>
    /// Starts after val itself and skips BookmarkElement2 and SdtWrapper nodes. Returns the first
    /// other node, or null.
    /// </summary>
    private static LayoutNode11 SkipMarkers(LayoutNode11 val)
    {
        var result = val.fart();
        while (result != null)
        {
            if ((result is BookmarkElement2 || result is SdtWrapper) == false)
                break;

            result = result.fart();
        }

        return result;
    }

    /// <summary>
    /// Relinks the eixh() columns of the dxqy() section as siblings under cell.eiwm() and closes
    /// the chain back onto dxqw(). It then hands the first column and that column's eiwm() to the
    /// section's dxqt. The array must not be empty.
    /// </summary>
    private static ColumnNode CloneColumns(ColumnNode cell)
    {
        SectionLayout bloch = cell.blbf().dxqy();
        ColumnNode[] ccols = bloch.dxqw().eixh();
        ColumnNode ncell = bloch.dxqw();

        for (int st = 0; st < ccols.Length; st++)
        {
            ccols[st].SetParent((DocumentNode)bloch);
            ccols[st].SetParent((CompositeNode5)cell.eiwm());
            if (st > 0)
                ccols[st].SetPreviousSibling(ccols[st - 1]);
            if (st < ccols.Length - 1)
                ccols[st].SetNextSibling(ccols[st + 1]);

            ncell = ncell.eiwk();
        }

        ccols[ccols.Length - 1].SetNextSibling(bloch.dxqw());

        bloch.dxqw().SetPreviousSibling(ccols[ccols.Length - 1]);
        cell.eiwm().SetLastChild(ccols[ccols.Length - 1]);

        bloch.dxqt(ccols[0]);
        bloch.dxqt(ccols[0].eiwm());

        return ccols[0];
    }
}
