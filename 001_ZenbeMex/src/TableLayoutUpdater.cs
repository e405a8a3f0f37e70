/*
 * Places layout entities into a chain of paragraphs and copies cell, row and table properties onto
 * their ancestors. ApplyNodeChange first runs the tracking steps. It then links an entity that has
 * no container after mDel inside the cursor paragraph mIns, and moves the cursor to the entity's
 * block owner. Linking may split a paragraph, or insert a clone after Down builds or Up climbs
 * groups of three nested nodes until the clone's dnxb value matches the entity's justification.
 * List levels found by paragraph-mark tracking wait in iRunID and iInsID until the cursor moves,
 * and per-table values are cached in mRowProps.
 */
using System;
using System.Collections.Generic;

internal sealed partial class TableLayoutUpdater
{
    internal TableLayoutUpdater(ParagraphBox baseRun, LayoutEntity inserted)
    {
        mIns = baseRun;
        mDel = inserted;
        ResetLayoutCache();
    }

    /// <summary>
    /// The three tracking steps run for every entity, frozen or not, and frozen ones stop there.
    /// Others are linked after mDel when they have no container and then become the new mDel. The
    /// cursor then moves to their block owner, which flushes pending levels if the owner differs.
    /// </summary>
    internal void ApplyNodeChange(LayoutEntity inserted)
    {
        EmitRunTrackingStart(inserted);
        EmitParaTrackingStart(inserted);
        EmitParaInsdelTracking(inserted);
        if (inserted.IsFrozen())
            return;
        if (!inserted.HasContainer())
            EmitParameters(inserted);
        mDel = inserted;
        EmitParameters(inserted.GetBlockOwner());
    }

    /// <summary>
    /// Calls EmitHandle for each paragraph from nodeTo onward and stops after the one that followed
    /// the old cursor, or after the old cursor itself if nothing followed it. The cursor ends on
    /// that paragraph, or on null if the chain runs out first.
    /// </summary>
    internal void WalkToNode(ParagraphBox nodeTo)
    {
        ParagraphBox nodeBase = mIns.GetNextParagraph() ?? mIns;
        mIns = nodeTo;
        while (mIns != null)
        {
            EmitHandle();
            if (mIns == nodeBase)
                break;
            mIns = mIns.GetNextParagraph();
        }
    }

    // Set cursor to specified node.
    void EmitParameters(ParagraphBox nodeTo)
    {
        // On a real move, iRunID (the first level recorded since the last move) goes into the old
        // paragraph's format, and iInsID (the latest level) goes into the new one. Both then reset
        // to -1. Staying on the same paragraph keeps them pending.
        if (mIns == nodeTo)
            return;
        if (iRunID != -1)
        {
            ParagraphFormat3 rp = ParagraphFormat3.Clone(mIns.GetFormat());
            rp.DropCapLines(iRunID);
            mIns.SetProperties(ParagraphFormat3.dddb(rp));
        }
        if (iInsID != -1)
        {
            ParagraphFormat3 rp = ParagraphFormat3.Clone(nodeTo.GetFormat());
            rp.DropCapPosition(iInsID);
            nodeTo.SetProperties(ParagraphFormat3.dddb(rp));
        }
        mIns = nodeTo;
        iInsID = -1;
        iRunID = -1;
    }

    void EmitParameters(LayoutEntity paraTo)
    {
        EmitParameters(mIns, mDel, paraTo);
    }

    void EmitHandle()
    {
        EmitTableTrackingStart(mIns);
    }

    /// <summary>
    /// Links paraTo after inserted in nodeFrom, or in a paragraph chosen below. A null inserted
    /// links paraTo with no neighbours and returns.
    /// </summary>
    void EmitParameters(ParagraphBox nodeFrom, LayoutEntity inserted, LayoutEntity paraTo)
    {
        if (inserted == null)
        {
            ParaInsertIn(nodeFrom, inserted, paraTo);
            return;
        }

        // A suppressed entity whose justification differs from its predecessor's gets a clone of
        // its BaselineShift with the flag cleared, which is then set back.
        if (paraTo.IsSuppressed && inserted.GetJustification() != paraTo.GetJustification())
        {
            BaselineShift rp = BaselineShift.drzo(paraTo.Document());
            rp.drzo(false);
            paraTo.SetDocument(BaselineShift.drzp(rp));
        }
        // These kinds take nodeFrom's dnxb value as their justification and are linked directly;
        // for example, a justification of 1 becomes 2 when dnxb returns 2.
        if (paraTo.IsSuppressed || CharWidths.awqp(paraTo.EntityKind))
        {
            PlacePara(nodeFrom, paraTo);
            ParaInsertIn(nodeFrom, inserted, paraTo);
        }
        else
        {
            // Linking in place also fixes ancestors through ParaSetNull and copies properties
            // upward. When paraTo starts a new story, the following entity's owner is fixed too,
            // unless that entity passes awqp.
            if ((nodeFrom.GetLastSpan() == null) || (nodeFrom.GetLastSpan() == inserted.GetNext()))
            {
                ParaInsertIn(nodeFrom, inserted, paraTo);
                ParaSetNull(nodeFrom, paraTo);
                if (paraTo.StartsNewStory() && (paraTo.GetNext() != null) && !CharWidths.awqp(paraTo.GetNext().EntityKind))
                    ParaSetNull(paraTo.GetNext().GetBlockOwner(), paraTo.GetNext());
                this.EmitHandle(paraTo);
                return;
            }

            // Otherwise a paragraph is chosen from inserted's successor: nodeFrom split at that
            // successor, the successor's owner when justifications match, or a new paragraph from
            // EmitParaIDFrom. The call then repeats with the chosen paragraph.
            LayoutEntity temp = inserted.GetNext();
            ParagraphBox tempBookmark;
            if ((temp != null) && (temp.GetBlockOwner() == nodeFrom))
            {
                SplitParagraphAt(nodeFrom, temp);
                if (nodeFrom.dnxb() != paraTo.GetJustification())
                    tempBookmark = EmitParaIDFrom(nodeFrom, paraTo.GetJustification(), false);
                else
                    tempBookmark = nodeFrom;
            }
            else if (temp == null)
            {
                // With no successor, the new paragraph is anchored on nodeFrom's dnwv() node.
                tempBookmark = EmitParaIDFrom(nodeFrom, paraTo.GetJustification(), true);
            }
            else if (CharWidths.awqp(temp.EntityKind))
            {
                if (temp.GetJustification() == paraTo.GetJustification())
                    tempBookmark = temp.GetBlockOwner();
                else
                    tempBookmark = EmitParaIDFrom(temp.GetBlockOwner(), paraTo.GetJustification(), false);
            }
            else
            {
                tempBookmark = EmitParaIDFrom(temp.GetBlockOwner(), paraTo.GetJustification(), false);
            }
            this.EmitParameters(tempBookmark, inserted, paraTo);
        }
    }

    static void PlacePara(ParagraphBox nodeFrom, LayoutEntity paraTo)
    {
        int dwIdFrom = nodeFrom.dnxb();
        if (dwIdFrom == paraTo.GetJustification())
            return;
        paraTo.SetJustification(dwIdFrom);
    }

    /// <summary>
    /// Splices nodeNewPara in right after paraPrev, so A&lt;-&gt;B becomes A&lt;-&gt;new&lt;-&gt;B;
    /// with paraPrev null, both of its links are null. nodeFrom's first and last span change only
    /// under the two tests below.
    /// </summary>
    static void ParaInsertIn(ParagraphBox nodeFrom, LayoutEntity paraPrev, LayoutEntity nodeNewPara)
    {
        nodeNewPara.SetPreviousLink(paraPrev);
        nodeNewPara.SetNextLink(paraPrev == null ? null : paraPrev.GetNext());
        if (nodeNewPara.GetPrev() != null)
            nodeNewPara.GetPrev().SetNextLink(nodeNewPara);
        if (nodeNewPara.GetNext() != null)
            nodeNewPara.GetNext().SetPreviousLink(nodeNewPara);
        if ((nodeFrom.GetFirstSpan() == null) || (nodeFrom.GetFirstSpan().GetNext() == nodeNewPara))
            nodeFrom.SetFirstSpan(nodeNewPara);
        if ((nodeFrom.GetLastSpan() == null) || (nodeFrom.GetLastSpan().GetPrev() == nodeNewPara))
            nodeFrom.SetLastSpan(nodeNewPara);

        nodeNewPara.SetSpanParent(nodeFrom);
        nodeFrom.CreateLayoutItem(nodeNewPara).bmzi(nodeNewPara);
        // FieldNode5 entities skip flag marking and the reset of nodeFrom's cached widths.
        if (!(nodeNewPara is FieldNode5))
        {
            FlagPropagator.MarkDescendants(nodeNewPara);
            FlagPropagator.MarkBoundTarget(nodeNewPara);
            nodeFrom.ResetCachedWidths();
        }
    }

    /// <summary>
    /// Kind 21537 is skipped. awqr and awqt test nodeFrom, awqu tests its clex() node, and awqv
    /// tests the node above that. awqt, awqu and awqv are checked independently, so one call may
    /// act at several levels.
    /// </summary>
    static void ParaSetNull(ParagraphBox nodeFrom, LayoutEntity paraTo)
    {
        if (paraTo.EntityKind == 21537)
            return;
        if (CharWidths.awqr(paraTo.EntityKind))
        {
            if (nodeFrom.dnwt() != null)
                nodeFrom.clex().yfb(nodeFrom);
        }
        else
        {
            if (CharWidths.awqt(paraTo.EntityKind) && (nodeFrom.dnwt() != null))
                nodeFrom.clex().yfb(nodeFrom);
            if (CharWidths.awqu(paraTo.EntityKind) && (nodeFrom.clex().dnwt() != null))
                nodeFrom.clex().clex().yfb(nodeFrom.clex());
            if (CharWidths.awqv(paraTo.EntityKind) && (nodeFrom.clex().clex().dnwt() != null))
                nodeFrom.clex().clex().clex().yfb(nodeFrom.clex().clex());
        }
    }

    /// <summary>
    /// awqp kinds are skipped, and every other kind must be a ParagraphSectionState or the cast
    /// throws. awqr kinds copy paragraph properties only when aqxa().yfg() holds, and never reach
    /// the table steps.
    /// </summary>
    void EmitHandle(LayoutEntity paraTo)
    {
        if (CharWidths.awqp(paraTo.EntityKind))
            return;

        ParagraphSectionState para = (ParagraphSectionState)paraTo;

        if (CharWidths.awqs(paraTo.EntityKind))
            paraTo.GetBlockOwner().SetProperties(para.GetFormat());
        if (CharWidths.awqr(paraTo.EntityKind))
        {
            if (paraTo.aqxa().yfg())
                paraTo.GetBlockOwner().dnxe().yfb(para.GetParagraphProps());
            return;
        }

        // Stored before the table steps because EmitAddRow reads it when building the TableContext
        // for cached values.
        SetAddCellOp(para.deju() != null && para.deju().djny().blgl());

        ZenbeMex.Tables.Table table = para.GetParagraph().fhev();
        bool isFirstRow = false;
        LayoutResult firstCell = null;
        LayoutMode3 firstRow = LayoutMode3.Auto;
        if (table != null)
        {
            firstCell = table.fiwd().GetShadingPattern();
            isFirstRow = LayoutResult.IsKindOne(firstCell);

            if (firstCell != null)
                firstRow = firstCell.Kind();
        }

        // Each call returns early unless its kind test passes. EmitCell also skips awqu kinds, so
        // a cell and a row are never both updated for one entity.
        EmitCell(para, isFirstRow);
        EmitRow(para, firstRow);

        EmitTableTracking(paraTo, para, table, isFirstRow);
    }

    void EmitTableTracking(LayoutEntity paraTo, ParagraphSectionState para, ZenbeMex.Tables.Table table, bool isFirstRow)
    {
        if (!CharWidths.awqv(paraTo.EntityKind))
            return;
        // The node three clex() steps above the owner must be a TableLayoutNode.
        TableLayoutNode tableProp = (TableLayoutNode)paraTo.GetBlockOwner().clex().clex().clex();
        tableProp.ApplyProperties((StyleRef2)para.GetShading2());

        bool styleHasTblCellSpacing = para.deju() != null && para.deju().djmz();

        // Widths are cleared when isFirstRow holds or the style reports cell spacing. Otherwise
        // each grid value goes through UnitConverter.dpqw into a new array of equal length; for
        // example, three grid entries give three widths.
        if (isFirstRow)
        {
            tableProp.SetCachedWidths(null);
        }
        else if (styleHasTblCellSpacing)
        {
            tableProp.SetCachedWidths(null);
        }
        else
        {
            int[] grid = this.GetLayoutValues(table).GetAll();
            int iGridTotal = grid.Length;
            tableProp.SetCachedWidths(new int[iGridTotal]);
            for (int i = 0; i < iGridTotal; i++)
                tableProp.GetCachedWidths()[i] = UnitConverter.dpqw(grid[i]);
        }
    }

    private void EmitRow(ParagraphSectionState para, LayoutMode3 firstRow)
    {
        if (!CharWidths.awqu(para.EntityKind))
            return;
        TableCell rowProp = (TableCell)para.GetBlockOwner().clex().clex();
        rowProp.yfb((StyleRef2)para.GetFrame());

        ZenbeMex.Tables.Row row = para.GetParagraph().fheu();
        TableProperties rulz = row.fiuj();

        // Non-Fixed modes read spacing and width from the row's TableProperties, while Fixed uses
        // the two values EmitAddRow cached for the row.
        if (firstRow != LayoutMode3.Fixed)
        {
            rowProp.SetSpacingValue(rulz.GetBottomCellMargin());
            rowProp.SetSpacingUnit(rulz.GetPreferredWidthByKey(4260));
            rowProp.SetWidthValue(rulz.GetTopCellMargin());
            rowProp.SetWidthUnit(rulz.GetPreferredWidthByKey(4250));
            // Auto mode on a non-RTF source overwrites the width unit that was just set.
            if (firstRow == LayoutMode3.Auto && !TableFormatter.IsRtfSource(row.ParentTable))
                rowProp.SetWidthUnit(rulz.GetPreferredWidthByKey(4251));
            return;
        }

        LayoutValues props = this.GetLayoutValues(row);
        rowProp.SetSpacingValue(props.GetFirst());
        rowProp.SetWidthValue(props.GetSecond());
    }

    void EmitCell(ParagraphSectionState para, bool isFirstRow)
    {
        if (!CharWidths.awqt(para.EntityKind) || CharWidths.awqu(para.EntityKind))
            return;
        TableCellNode cellProp = (TableCellNode)(para.GetBlockOwner().clex());
        cellProp.AttachLayout((StyleRef2)para.GetStyle());

        ZenbeMex.Tables.Cell cell = para.GetParagraph().fhet();

        int cellId = cell.fisv().agwp();

        // The cached cell value is raised to at least 1, so 0 or -3 become 1. When isFirstRow
        // holds, cellId is used instead, and cellId is always the right margin.
        if (!isFirstRow)
        {
            int td = this.GetLayoutValues(cell).GetValue();
            td = Math.Max(td, 1);
            cellProp.SetLeftMargin(td);
        }
        else
        {
            cellProp.SetLeftMargin(cellId);
        }

        cellProp.SetRightMargin(cellId);
    }

    /// <summary>
    /// Builds the cache once per table: zhy(row) is called before each row's two values are read,
    /// and each cell gets one value. The table's own entry goes in last, so ContainsKey(table)
    /// holds only when every row and cell is present.
    /// </summary>
    void EmitAddRow(ZenbeMex.Tables.Table table)
    {
        if (mRowProps.ContainsKey(table))
            return;

        TableContext tempTable = new TableContext(table, !this.IsAddCellOp(), false);

        for (ZenbeMex.Tables.Row row = table.FirstRow; row != null; row = row.NextRow)
        {
            tempTable.zhy(row);
            mRowProps.Add(row, new LayoutValues(tempTable.zid(), tempTable.zia()));
            for (ZenbeMex.Tables.Cell cell = row.FirstCell; cell != null; cell = cell.NextCell)
                mRowProps.Add(cell, new LayoutValues(tempTable.zhy()));
        }

        mRowProps.Add(table, new LayoutValues(tempTable.zhz()));
    }

    /// <summary>
    /// Resets some state variables, need be called before recieving handles.
    /// </summary>
    internal void ResetLayoutCache()
    {
        // Drops all cached values, so EmitAddRow treats every table as not yet computed.
        mRowProps = new Dictionary<ZenbeMex.Node, LayoutValues>();
    }

    bool IsAddCellOp() { return bAddCellOp; }
    void SetAddCellOp(bool value) { bAddCellOp = value; }

    /// <summary>
    /// Inserts a clone of nodeFrom where the dnxb value equals fromId and returns the clone. A
    /// larger fromId builds (fromId minus the current value) rounds with Down; for example, going
    /// from 1 to 3 builds two rounds and places the clone in the deepest node. A smaller fromId
    /// climbs with Up instead. dwDistInsert anchors the insert on the dnwv() node.
    /// </summary>
    private static ParagraphBox EmitParaIDFrom(ParagraphBox nodeFrom, int fromId, bool dwDistInsert)
    {
        ParagraphBox nodeAncestor = (ParagraphBox)nodeFrom.Clone();
        int cur_fromId = nodeFrom.dnxb();

        if (fromId == cur_fromId)
            nodeFrom.clex().yfb(dwDistInsert ? nodeFrom.dnwv() : nodeFrom, null, nodeAncestor);
        else if (fromId > cur_fromId)
            Down((CellClone)nodeFrom, fromId - cur_fromId, dwDistInsert).InsertChild(null, null, nodeAncestor);
        else
        {
            // ID posted-from now must be less than current.
            CellClone nodeFunc = Up((CellClone)nodeFrom, cur_fromId - fromId, dwDistInsert);
            nodeFunc.clex().yfb(dwDistInsert ? nodeFunc.dnwv() : nodeFunc, null, nodeAncestor);
        }
        return nodeAncestor;
    }

    /// <summary>
    /// Each round makes three StepUp calls, so a difference of 2 climbs six levels.
    /// </summary>
    private static CellClone Up(CellClone nodeFrom, int dwHowMany, bool dwDistInsert)
    {
        LinkedNodeBase nodeRow = (LinkedNodeBase)nodeFrom.clex();

        for (; 0 < dwHowMany; dwHowMany--)
        {
            nodeFrom = StepUp(ref nodeRow, nodeFrom, dwDistInsert);
            nodeFrom = StepUp(ref nodeRow, nodeFrom, dwDistInsert);
            nodeFrom = StepUp(ref nodeRow, nodeFrom, dwDistInsert);
        }

        return nodeFrom;
    }

    static CellClone StepUp(ref LinkedNodeBase nodeRow, CellClone nodeFrom, bool dwDistInsert)
    {
        // && binds tighter than ||. With dwDistInsert false, nodeFrom is detached when its dnwt()
        // is set; with true, its dnwv() node is detached when present. Both references then move
        // one level up.
        if (nodeFrom.dnwt() != null && dwDistInsert == false || nodeFrom.dnwv() != null && dwDistInsert == true)
        {
            nodeRow.DetachSubtree(dwDistInsert ? nodeFrom.dnwv() : nodeFrom);
        }
        nodeFrom = nodeRow;
        nodeRow = (LinkedNodeBase)nodeFrom.clex();
        return nodeFrom;
    }

    /// <summary>
    /// Each round nests a new TableLayoutNode, TableCell and TableCellNode in that order, and only
    /// the first insert uses nodeParent as its anchor. A count of zero runs no round and returns
    /// null, so callers pass a positive count.
    /// </summary>
    static TableCellNode Down(CellClone nodeFrom, int dwHowMany, bool dwDistInsert)
    {
        CellClone nodeParent = dwDistInsert ? nodeFrom.dnwv() : nodeFrom;
        LinkedNodeBase nodePrev = (LinkedNodeBase)nodeFrom.clex();

        LinkedNodeBase nodeCell = null;
        for (; 0 < dwHowMany; dwHowMany--)
        {
            nodeCell = new TableLayoutNode();
            nodePrev.InsertChild(nodeParent, null, nodeCell);
            nodePrev = nodeCell;
            nodeParent = null;

            LinkedNodeBase nodeRow = new TableCell();
            nodePrev.InsertChild(nodeParent, null, nodeRow);
            nodePrev = nodeRow;

            nodeCell = new TableCellNode();
            nodePrev.InsertChild(nodeParent, null, nodeCell);
            nodePrev = nodeCell;
        }
        return (TableCellNode)nodeCell;
    }

    /// <summary>
    /// Acts only when paraTo's predecessor belongs to nodeFrom. A clone is inserted through
    /// nodeFrom's clex() node and the links between paraTo and its predecessor are cut. The lines,
    /// then the spans, returned by yfb move to the clone, which takes each list's ends as its first
    /// and last, so each list must be non-empty.
    /// </summary>
    static void SplitParagraphAt(ParagraphBox nodeFrom, LayoutEntity paraTo)
    {
        if (paraTo.GetPrev() == null || nodeFrom != paraTo.GetPrev().GetBlockOwner())
            return;

        if (paraTo.GetLine().dhfg() != paraTo)
            paraTo.GetLine().dheq(paraTo);
        ParagraphBox nodeNewPara = (ParagraphBox)nodeFrom.Clone();
        nodeFrom.clex().yfb(nodeFrom, null, nodeNewPara);
        nodeFrom.SetLastLine(paraTo.GetLine());

        IList<LayoutEntity2> objs = nodeFrom.yfb(paraTo.GetPrev().GetLine(), null);
        foreach (LayoutEntity2 navSiblngs in objs)
            navSiblngs.aqwy((CellClone)nodeNewPara);

        nodeNewPara.SetFirstLine((LayoutNode2)objs[0]);
        nodeNewPara.SetLastLine((LayoutNode2)objs[objs.Count - 1]);

        paraTo.GetLine().SetPreviousLink(null);
        paraTo.GetPrev().GetLine().SetNextLink(null);
        nodeFrom.SetLastSpan(paraTo);

        objs = nodeFrom.yfb(paraTo.GetPrev(), null);
        foreach (LayoutEntity2 navSiblngs in objs)
            navSiblngs.aqwy((CellClone)nodeNewPara);

        nodeNewPara.SetFirstSpan((LayoutEntity)objs[0]);
        nodeNewPara.SetLastSpan((LayoutEntity)objs[objs.Count - 1]);
    }

    /// <summary>
    /// Compares baseNode's ancestor chain with the chain of the owner of its last span's
    /// predecessor, outermost first. It calls yfb() on each entry of baseNode's chain that differs
    /// at the same position, unless a kind test on the last span exempts it. With two seven-entry
    /// chains, position 0 is tested with awqr, positions 1 and 2 with no test, positions 3 to 5
    /// with awqv, awqu and awqt, and position 6 (baseNode itself) with awqs.
    /// </summary>
    static void EmitTableTrackingStart(ParagraphBox baseNode)
    {
        LayoutEntity paraTo = baseNode.GetLastSpan().GetPrev();
        if (paraTo == null)
            return;
        List<CellClone> tableParents = CollectParents(baseNode);
        List<CellClone> paraToParents = CollectParents(paraTo.GetBlockOwner());
        int i = 0;
        if (tableParents[i] != paraToParents[i] && !CharWidths.awqr(baseNode.GetLastSpan().EntityKind))
            tableParents[i].yfb();
        ++i;
        if (i < tableParents.Count && 5 < tableParents.Count)
            for (; i < tableParents.Count - 4 && i < paraToParents.Count - 1; ++i)
                if (tableParents[i] != paraToParents[i])
                    tableParents[i].yfb();

        if (i < tableParents.Count && 2 < tableParents.Count)
            if (i < paraToParents.Count - 1)
            {
                if (tableParents[i] != paraToParents[i] && !CharWidths.awqv(baseNode.GetLastSpan().EntityKind))
                    tableParents[i].yfb();
                ++i;
                if (tableParents[i] != paraToParents[i] && !CharWidths.awqu(baseNode.GetLastSpan().EntityKind))
                    tableParents[i].yfb();
                ++i;
                if (tableParents[i] != paraToParents[i] && !CharWidths.awqt(baseNode.GetLastSpan().EntityKind))
                    tableParents[i].yfb();
                ++i;
            }
        if (tableParents[i] != paraToParents[i] && !CharWidths.awqs(baseNode.GetLastSpan().EntityKind))
            tableParents[i].yfb();
    }

    /// <summary>
    /// Follows clex() upward from node, drops the topmost entry and reverses the list. Index 0 is
    /// then the outermost kept ancestor and the last entry is node itself; a node without a clex()
    /// gives an empty list.
    /// </summary>
    private static List<CellClone> CollectParents(CellClone node)
    {
        List<CellClone> parents = new List<CellClone>();
        for (; node != null; node = (CellClone)node.clex())
            parents.Add(node);
        parents.RemoveAt(parents.Count - 1);
        parents.Reverse();
        return parents;
    }

    /// <summary>
    /// Keeps the latest unfrozen awqm or awql paragraph in mConPara and merges frozen ones into it.
    /// This runs only when mIns.aqxa().yfg() holds and mIns.deju().djmx() doesn't.
    /// </summary>
    void EmitParaTrackingStart(LayoutEntity inserted)
    {
        if (!mIns.aqxa().yfg() || mIns.deju().djmx())
            return;
        if ((!CharWidths.awqm(inserted.EntityKind)) && (!CharWidths.awql(inserted.EntityKind)))
            return;
        ParagraphSectionState para = (ParagraphSectionState)inserted;
        if (!para.IsFrozen())
            mConPara = para;
        else if (mConPara != null)
            mConPara.ApplyFrom(para);
    }

    /// <summary>
    /// Applies only to awqs kinds whose document reports dsah() and whose justification matches
    /// mDel's. djmx() blocks it unless the entity is suppressed.
    /// </summary>
    void EmitRunTrackingStart(LayoutEntity inserted)
    {
        if (!CharWidths.awqs(inserted.EntityKind) || !inserted.Document().dsah() || mDel == null ||
            (mDel.GetJustification() != inserted.GetJustification()))
            return;
        if (inserted.deju().djmx() && !inserted.IsSuppressed)
            return;
        EmitParaMarkTracking((ParagraphSectionState)inserted);
    }

    /// <summary>
    /// Applies only to frozen kind-21537 entities that match mDel's justification, and not when
    /// djmx(), dsah(), suppression or revision highlighting applies.
    /// </summary>
    void EmitParaInsdelTracking(LayoutEntity inserted)
    {
        if (!inserted.IsFrozen())
            return;

        if ((inserted.EntityKind != 21537) || mDel == null || (mDel.GetJustification() != inserted.GetJustification()))
            return;

        ParagraphSectionState para = (ParagraphSectionState)inserted;

        bool isExplicitParaRemove = para.deju().djmx();
        bool isConvert = para.Document().dsah() || para.IsSuppressed;

        if (isExplicitParaRemove || isConvert || para.IsRevisionHighlighted())
            return;
        // Unless mIns.dejv().eeee() holds, the mark is tracked only if some later node before the
        // first awqj kind is neither frozen nor collapsed. The scan stops at the first such node.
        if (!mIns.dejv().eeee())
        {
            bool foundText = false;
            for (LayoutEntity scanner = (LayoutEntity)para.GetNextNode();
                scanner != null && !CharWidths.awqj(scanner.EntityKind) && !foundText;
                scanner = (LayoutEntity)scanner.GetNextNode())
            {
                if (scanner.IsFrozen() || scanner.IsCollapsed())
                    continue;
                foundText = true;
            }
            // It is last paragraph mark in range, keep it.
            if (!foundText)
                return;
        }

        EmitParaMarkTracking(para);
    }

    void EmitParaMarkTracking(ParagraphSectionState para)
    {
        if (para.IsCollapsed())
            return;

        if (mIns.GetFormat().SuppressLineNumbers())
            return;

        ParagraphFormat3 paraOfr = para.GetFormat();

        // revIns covers Inserted style, and also Deleted style when mIns.dejv().eeee() holds.
        // revInsInCC needs Normal style inside a StructuredDocumentTag with line numbers
        // suppressed, so the value it copies is always true.
        bool wordCombine = (mIns.dejv().eeee() && paraOfr.ContainerStyle() == StyleReference.Deleted);
        bool revIns = (paraOfr.ContainerStyle() == StyleReference.Inserted) || wordCombine;
        bool revInsInCC = (paraOfr.ContainerStyle() == StyleReference.Normal) && (para.GetParagraph().GetAncestor(ZenbeMex.NodeType.StructuredDocumentTag) != null) && paraOfr.SuppressLineNumbers();
        // Otherwise only levels are recorded: iRunID keeps the first since the last cursor move
        // and iInsID keeps the latest. For example, levels 2 then 5 leave iRunID at 2 and iInsID
        // at 5.
        if (!revIns && !revInsInCC)
        {
            if (iRunID == -1)
                iRunID = paraOfr.ListLevel();
            iInsID = paraOfr.ListLevel();
        }
        else
        {
            ParagraphFormat3 rp = ParagraphFormat3.Clone(mIns.GetFormat());
            if (revInsInCC)
            {
                rp.SuppressLineNumbers(paraOfr.SuppressLineNumbers());
            }
            else
            {
                rp.RightIndent(paraOfr.RightIndent());
                rp.KeepWithNext(paraOfr.KeepWithNext());
                rp.SpaceBefore(paraOfr.SpaceBefore());
                rp.SpaceAfter(paraOfr.SpaceAfter());
                rp.LeftIndent(paraOfr.LeftIndent());
                rp.KeepTogether(paraOfr.KeepTogether());
                rp.FirstLineIndent(paraOfr.FirstLineIndent());
                rp.WidowControl(paraOfr.WidowControl());
                rp.Alignment(paraOfr.Alignment());
                rp.TextBoxOptions(paraOfr.TextBoxOptions());
                // With wordCombine, these three settings keep the cursor paragraph's own values.
                if (!wordCombine)
                {
                    rp.PageBreakBefore(paraOfr.PageBreakBefore());
                    rp.KeepLinesTogether(paraOfr.KeepLinesTogether());
                    rp.SuppressLineNumbers(paraOfr.SuppressLineNumbers());
                }
                rp.SuppressAutoHyphens(paraOfr.SuppressAutoHyphens());
                rp.ListLevelOverride(paraOfr.ListLevel());
                rp.LeftIndentChars(paraOfr.LeftIndentChars());
                rp.Borders(paraOfr.Borders());
                rp.Shading(paraOfr.Shading());
                // The level travels through ListLevelOverride here, so pending levels are cleared;
                // the revInsInCC branch leaves them pending.
                iInsID = -1;
                iRunID = -1;
            }

            mIns.SetProperties(ParagraphFormat3.dddb(rp));
        }
    }

    #region Fields

    /// <summary>
    /// Cashed table informations, dictionary maps Node*->[props]
    /// </summary>
    System.Collections.Generic.Dictionary<ZenbeMex.Node, LayoutValues> mRowProps;

    /// <summary>
    /// Set in EmitHandle; EmitAddRow reads it through IsAddCellOp.
    /// </summary>
    bool bAddCellOp;

    ParagraphBox mIns;
    /// <summary>
    /// The entity that the next one is linked after; each unfrozen entity given to ApplyNodeChange
    /// replaces it.
    /// </summary>
    LayoutEntity mDel;

    ParagraphSectionState mConPara;

    /// <summary>
    /// -1 means no level is pending.
    /// </summary>
    int iRunID = -1;
    int iInsID = -1;
    #endregion

    #region nested types

    private sealed partial class LayoutValues
    {
        /// <summary>
        /// Holds one or two numbers, or a caller's array kept by reference rather than copied.
        /// </summary>
        private readonly int[] values;

        internal LayoutValues(int w0, int w1)
        {
            this.values = new int[] { w0, w1 };
        }
        internal LayoutValues(int w0)
        {
            this.values = new int[] { w0 };
        }
        internal LayoutValues(int[] rgdwArr)
        {
            this.values = rgdwArr;
        }
    }
    #endregion
}
