/*
 * Renders a table container through a NodeVisitor and finds the rectangles a cell's run range
 * covers on one page of a document. Render walks the table with a moa iterator. GetSegments takes
 * the start and end runs from the cell info and replaces any run lying off document.detp() with
 * the nearest run on that page. It then builds segments with bmou and, for fixed-layout tables,
 * adds one segment per cell.
 */
using System.Linq;
using ZenbeMex;

internal sealed partial class TableRenderer : cjb
{
    internal TableRenderer(ckk table)
        : base(table)
    {
    }

    internal override void Render(NodeVisitor visitor)
    {
        visitor.abcb(this);
        // previous holds the last rendered container. A container whose bdbl() equals that one's
        // is skipped, so each stretch of equal bdbl() values is rendered once, and the walk stops
        // before table.aqia().
        Container previous = null;
        ckk table = (ckk)this.apzm();
        moa iterator = new moa(table);
        while (iterator.cvog())
        {
            if (iterator.cvoi() == table.aqia())
            {
                break;
            }
            if (previous == null || iterator.cvoi().bdbl() != previous.bdbl())
            {
                previous = iterator.cvoi();
                INode node = new INode(iterator.cvoi());
                node.ajlq(PointConverter.dorp(new System.Drawing.Point(iterator.cvoi().brpo(), iterator.cvoj())));
                node.Render(visitor);
            }
        }
        visitor.abcc(this);
    }

    internal ckk GetTable()
    {
        return (ckk)this.apzm();
    }

    internal override System.Drawing.RectangleF Bounds
    {
        get
        {
            return new System.Drawing.RectangleF(0f, 0f, (float)this.ajlr(), (float)this.ajls());
        }
    }

    internal bool IsAtLeftEdge(Document5 document)
    {
        mvw info = this.GetCellInfo();
        // True when there is no cxnk() run or it lies on document.detp(); IsAtRightEdge applies
        // the same test to cxnj().
        return info.cxnk() == null || info.cxnk().dicu() == document.detp();
    }

    internal bool IsAtRightEdge(Document5 document)
    {
        mvw info = this.GetCellInfo();
        return info.cxnj() == null || info.cxnj().dicu() == document.detp();
    }

    internal vrg GetParentRow()
    {
        return this.apzm().dicu();
    }

    internal bool HasLeadingEdge()
    {
        return this.GetCellInfo().cxnn();
    }

    internal bool HasTrailingEdge()
    {
        return this.GetCellInfo().cxno();
    }

    internal mvw GetCellInfo()
    {
        // Throws InvalidCastException if the owner's bjur() is some type other than jhv.
        return ((jhv)this.apzm().bjur()).fkcc;
    }

    internal Comment GetComment()
    {
        return this.GetCellInfo()?.cxnm()?.bnbb();
    }

    internal System.Collections.Generic.IList<System.Drawing.RectangleF> GetRectangles(Document5 document)
    {
        // Uses page locations and keeps only each segment's cedg() rectangle, discarding the two
        // bounds.
        return Enumerable.ToList(Enumerable.Select(this.GetSegments(document, true, out _, out _), (jah segment) => segment.cedg()));
    }

    internal System.Collections.Generic.IList<jah> GetSegments(Document5 document, bool usePageLocation, out System.Drawing.RectangleF startBounds, out System.Drawing.RectangleF endBounds)
    {
        mvw info = this.GetCellInfo();
        IRunCollection start = info.cxnj();
        IRunCollection end = info.cxnk();
        System.Collections.Generic.IList<jah> list = new System.Collections.Generic.List<jah>();
        // Without a start run, the result is one segment from GetCellBounds, and both out bounds
        // take its page rectangle.
        if (start == null)
        {
            GetCellBounds(info, usePageLocation, out var bounds, out var pageBounds);
            list.Add(new jah(info, bounds));
            startBounds = pageBounds;
            endBounds = pageBounds;
            return list;
        }
        // A run off document.detp() is replaced: the start by a forward search, the end by a
        // backward one.
        bool crossesPage = start.dicu() != document.detp();
        if (crossesPage)
        {
            start = FindBoundaryRun(this.GetCellInfo(), document, true);
        }
        if (end.dicu() != document.detp())
        {
            end = FindBoundaryRun(this.GetCellInfo(), document, false);
        }
        list = bmou(start, end, usePageLocation, out startBounds, out endBounds);
        // The non-short-circuit & always evaluates IsInFixedLayoutTable. The extra per-cell
        // segments are added only when the start was off the page, and they use the original
        // cxnj() and cxnk() runs rather than the replaced ones.
        if (IsInFixedLayoutTable((IRunCollection)info.cxnj()) & crossesPage)
        {
            foreach (jah item in CollectCellSegments((IRunCollection)info.cxnj(), (IRunCollection)info.cxnk()))
            {
                list.Add(item);
            }
        }
        return list;
    }

    private static void GetCellBounds(mvw info, bool usePageLocation, out System.Drawing.RectangleF bounds, out System.Drawing.RectangleF pageBounds)
    {
        Container container = info.didd();
        int height = container.bahz();
        System.Drawing.Point location = GetPageLocation((DocumentNode2)info);
        // pageBounds always uses the page location. bounds uses it only when usePageLocation is
        // true, and the container-relative location otherwise.
        System.Drawing.Point point = usePageLocation ? location : GetRelativeLocation(container, (DocumentNode2)info);
        euh cell = container.dicv();
        if (info.cxnn() && cell != null)
        {
            // The merged-cell adjustment moves only pageBounds, but the adjusted height applies to
            // both rectangles.
            location = AdjustForMergedCell(location, container, cell, ref height);
        }
        bounds = PointConverter.dorp(new System.Drawing.Rectangle(point.X, point.Y, info.aqhu(), height));
        pageBounds = PointConverter.dorp(new System.Drawing.Rectangle(location.X, location.Y, info.aqhu(), height));
    }

    private static System.Drawing.Point AdjustForMergedCell(System.Drawing.Point location, Container container, euh cell, ref int height)
    {
        TableFormat table = cell.bbop().baid();
        // When HasNoLock holds or no container is found, the original location and height are
        // kept.
        if (TableLayoutChecks.HasNoLock(table))
        {
            return location;
        }
        container = FindContainer(container, cell.bbop().baid().GetRow());
        if (container == null)
        {
            return location;
        }
        // A non-cell parent gives that container's page position and bahz() height.
        if (container.aqhs().aqhq() != uim.Cell)
        {
            height = container.bahz();
            return GetPageLocation((DocumentNode2)container);
        }
        aie row = table.GetRow();
        // When the row's actd() holds and the parent shares the row's bjur(), the container's own
        // position and baia() height are used.
        if (row.actd() && container.aqhs().bjur() == row.bjur())
        {
            height = container.baia();
            return GetPageLocation((DocumentNode2)container);
        }
        System.Drawing.Point cellLocation = GetPageLocation((DocumentNode2)((euh)container.aqhs()).bbos());
        int left;
        // X comes from the owning cell's page position when acse().cnao() or actd() holds,
        // otherwise from the enclosing column's brpo().
        if (row.acse().cnao() || row.actd())
        {
            left = cellLocation.X;
        }
        else
        {
            left = ((tyn)container.aqhz(uim.Column)).brpo();
        }
        height = container.aqhs().baia();
        aie otherRow = ((wil)container.aqhs().bjur()).baid().GetRow();
        // Height drops to 0 when the parent belongs to another row and ContainsBlockingRow finds
        // nothing in row.acsl().
        if (otherRow != null && otherRow != row && !TableLayoutChecks.ContainsBlockingRow(row.acsl()))
        {
            height = 0;
        }
        return new System.Drawing.Point(left, cellLocation.Y);
    }

    private static Container FindContainer(Container container, aie row)
    {
        container = Container.bdaz(container);
        // While no container is found and actd() holds, the search moves to the row reached
        // through acsk()'s first cell. It tries Container.bdbb there and recurses if that also
        // fails.
        if (container == null && row.actd())
        {
            aie previousRow = ((euh)row.acsk().GetFirstCellProps().aqhs()).bbos().baid().GetRow();
            container = Container.bdbb(previousRow);
            if (container == null)
            {
                return FindContainer(null, previousRow);
            }
        }
        return container;
    }

    private static System.Collections.Generic.IList<jah> CollectCellSegments(IRunCollection start, IRunCollection end)
    {
        System.Collections.Generic.IList<jah> list = new System.Collections.Generic.List<jah>();
        Container container = start.didd();
        while (container.aqhs().aqhq() == uim.Cell && ((euh)container.aqhs()).bbos().baid().HasFixedLayout())
        {
            // A container whose last run has either of these two fkvs values yields no segment.
            if (container.bdbs().fkvs != 21586 && container.bdbs().fkvs != 21595)
            {
                IRunCollection first = ((container != start.aqhs()) ? container.bdbp() : start);
                IRunCollection last = ((container != end.aqhs()) ? container.bdbs() : end);
                int height = first.baia();
                // Width spans from the first run's brpo() to the last run's didb(), so 100 to 350
                // gives 250; height is the first run's baia().
                int width = last.didb() - first.brpo();
                System.Drawing.Point location = DocumentNode2.dicm((DocumentNode2)first, System.Drawing.Point.Empty, uim.Cell, true, false);
                System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(location.X, location.Y, width, height);
                list.Add(new jah(first, PointConverter.dorp(bounds)));
                // The walk ends after the container holding end, or at the first container not in
                // a fixed-layout cell.
                if (container == end.aqhs())
                {
                    break;
                }
            }
            container = container.bdbz();
        }
        return list;
    }

    private static bool IsInFixedLayoutTable(IRunCollection runs)
    {
        euh cell = runs.dicv();
        return cell != null && cell.bbos().baid().HasFixedLayout();
    }

    private static IRunCollection FindBoundaryRun(mvw info, Document5 document, bool forward)
    {
        Container2 boundary = GetBoundaryNode(document.detp(), forward);
        euh cell = (forward ? info.cxnj().dicv() : info.cxnk().dicv());
        if (cell != null)
        {
            euh adjacent = FindAdjacentCell(document, cell, forward);
            if (adjacent != null)
            {
                boundary = adjacent;
            }
        }
        Container container = boundary.cqvo(forward, true);
        // Backward searches return the container's last run, and forward searches its first.
        if (!forward)
        {
            return container.bdbs();
        }
        return container.bdbp();
    }

    private static tyn GetBoundaryNode(vrg parent, bool first)
    {
        // Takes the first or last child and keeps descending to the first or last child while
        // bydd() holds.
        tyn node = ((!first) ? parent.epqj() : parent.epqi());
        while (node.bydd())
        {
            node = ((!first) ? node.eiwl() : node.eiwk());
        }
        return node;
    }

    private static euh FindAdjacentCell(Document5 document, euh cell, bool forward)
    {
        while (true)
        {
            euh previous = cell;
            cell = (forward ? cell.bboq() : cell.bbor());
            if (cell == null)
            {
                // At the end of a row whose actd() holds, the search jumps to the cell from
                // bbos().aqhs(). That cell is only a pivot, because the loop then steps past it.
                if (previous.bbop().baid().GetRow().actd())
                {
                    cell = (euh)previous.bbos().aqhs();
                    continue;
                }
                wil row = (forward ? previous.bbop().etnz() : previous.bbop().etny());
                if (row == null)
                {
                    return null;
                }
                cell = (forward ? row.etnc() : row.etnd());
            }
            // Cells for which both bbpb() and bydd() hold are skipped; the search stops at the
            // first other cell on document.detp().
            if (cell.bbpb() && cell.bydd())
            {
                continue;
            }
            if (cell.dicu() == document.detp())
            {
                break;
            }
        }
        while (cell.bydd())
        {
            cell = (euh)(forward ? cell.GetBlue() : cell.dicj());
        }
        return cell;
    }

    private static System.Drawing.Point GetRelativeLocation(Container container, DocumentNode2 node)
    {
        // With a bvbr(), the node and container offsets are summed. Otherwise dicm measures from
        // the nearest Column, Cell, HeaderFooter or TextBox ancestor kind.
        if (container.bvbr() != null)
        {
            return new System.Drawing.Point(node.brpo() + container.brpo(), node.bboj() + container.bboj());
        }
        return DocumentNode2.dicm(node, System.Drawing.Point.Empty, container.aqhz(uim.Column | uim.Cell | uim.HeaderFooter | uim.TextBox).aqhq(), true, false);
    }

    private static System.Drawing.Point GetPageLocation(DocumentNode2 node)
    {
        return DocumentNode2.dicm(node, System.Drawing.Point.Empty, uim.Page, true, false);
    }
}
