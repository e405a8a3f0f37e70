/*
 * Models one section of the layout tree. It owns a linked run of columns as its child nodes and
 * separately records the first and last page boxes it occupies; neighbouring sections may share
 * those boxes. Content inserted into the section is routed through GetInsertionParent, which
 * creates columns on demand. For a column it finds or creates the box by comparing the sections
 * and boxes of the neighbouring columns. Page geometry is rebuilt from the current page setup on
 * every measurement call, and footnote and endnote presence is computed lazily and cached until
 * Reset.
 */
using ZenbeMex;
using ZenbeMex.XAttr;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class SectionLayout : ListInfo
{
    /// <summary>
    /// Three-state cache for HasFootnotes: 0 means not yet computed, 1 means notes were found, -1
    /// means none; Reset returns it to 0.
    /// </summary>
    private int footnotesState;

    /// <summary>
    /// The same three-state cache, used by HasEndnotes.
    /// </summary>
    private int endnotesState;

    /// <summary>
    /// The first and last page boxes that hold this section's columns. They are kept apart from the
    /// column child list, and either may be a box that a neighbouring section also points to.
    /// </summary>
    private LayoutEntity firstBox;

    private LayoutEntity lastBox;

    /// <summary>
    /// The ends of the column child list, exposed to the base class through the FirstChildNode and
    /// LastChildNode overrides.
    /// </summary>
    private ColumnNode firstColumn;

    private ColumnNode lastColumn;

    public SectionLayout()
    {
    }

    [SpecialName]
    internal override LayoutEntity FirstChildNode()
    {
        return GetFirstColumn();
    }

    [SpecialName]
    internal override void SetFirstChildNode(LayoutEntity d)
    {
        SetFirstColumn((ColumnNode)d);
    }

    [SpecialName]
    internal override LayoutEntity LastChildNode()
    {
        return GetLastColumn();
    }

    [SpecialName]
    internal override void SetLastChildNode(LayoutEntity d)
    {
        SetLastColumn((ColumnNode)d);
    }

    [SpecialName]
    internal override void SetProperties(StructuralHashBase d)
    {
        // An empty first box is removed before the new properties apply. UpdateSection runs only
        // when properties were already set, so a first assignment, as in Clone, triggers no layout
        // update.
        checked
        {
            if (GetFirstBox() != null && GetFirstBox().HasNoChildren())
            {
                GetFirstBox().Remove();
            }

            bool flag = GetProperties() != null;
            base.SetProperties(d);
            if (flag)
            {
                LayoutUpdater2.UpdateSection(this);
            }
        }
    }

    internal override DocumentNode Clone()
    {
        // Copies only the properties; the copy starts with no columns or boxes and with empty note
        // caches.
        SectionLayout copy = new SectionLayout();
        copy.SetProperties(GetProperties());
        return copy;
    }

    [SpecialName]
    internal override bool IsEmpty()
    {
        return GetFirstColumn() == null && GetFirstBox() == null;
    }

    internal override void Reset()
    {
        base.Reset();
        footnotesState = 0;
        endnotesState = 0;
    }

    internal override void InsertChild(LayoutEntity d, LayoutEntity e, LayoutEntity x, bool y)
    {
        // Columns join the child list through the base class. Pages are tracked in this section's
        // box range and also inserted into the parent. Any other kind is ignored.
        if (x.Kind() == DocumentPartKinds.Column)
        {
            base.InsertChild(d, e, x, y);
            return;
        }

        if (x.Kind() == DocumentPartKinds.Page)
        {
            // With no neighbours given, the new box goes before the next section's first box, or
            // else after the previous section's last box, so boxes stay in section order in the
            // parent.
            if (e == null && d == null)
            {
                e = FindNextFirstBox();
            }

            if (e == null && d == null)
            {
                d = FindPreviousLastBox();
            }

            LinkChild(d, e, x, ref firstBox, ref lastBox);
            GetParent().InsertChild(d, e, x, y);
        }
    }

    internal override void RemoveChild(LayoutEntity d)
    {
        DocumentPartKinds kind = d.Kind();
        if (kind == DocumentPartKinds.Page)
        {
            GetParent().RemoveChild(d);
            // Walks from the removed box's next sibling to the end of the box chain, raising
            // Inserted again on every visible header and footer.
            BoxInfo box = (BoxInfo)d.NextSibling();
            checked
            {
                while (box != null)
                {
                    if (box.GetHeader() != null && box.GetHeader().GetVisible())
                    {
                        box.GetHeader().RaiseEvent(NodeKind5.Inserted);
                    }

                    if (box.GetFooter() != null && box.GetFooter().GetVisible())
                    {
                        box.GetFooter().RaiseEvent(NodeKind5.Inserted);
                    }

                    box = box.GetNext();
                }

                if (d.NextSibling() != null)
                {
                    d.NextSibling().SetPreviousSibling(d.PreviousSibling());
                }

                if (d.PreviousSibling() != null)
                {
                    d.PreviousSibling().SetNextSibling(d.NextSibling());
                }

                // If the removed box was the first, the next box takes over only when it belongs
                // to this section; otherwise the section is left with no first box. Example: with
                // boxes A and B, where B is in the following section, removing A leaves firstBox
                // null.
                if (d == GetFirstBox())
                {
                    SetFirstBox((BoxInfo)GetFirstBox().GetNext());
                    if (GetFirstBox() != null && this != GetFirstBox().GetSection())
                    {
                        SetFirstBox(null);
                    }
                }

                if (d == GetLastBox())
                {
                    SetLastBox(GetLastBox().GetPrevious());
                    if (GetLastBox() != null && this != GetLastBox().GetSection())
                    {
                        SetLastBox(null);
                    }
                }

                // The removed box keeps its own sibling pointers; only its parent link is cleared.
                d.SetParent((DocumentNode)null);
                return;
            }
        }

        if (kind == DocumentPartKinds.Column)
        {
            ColumnNode column = (ColumnNode)d;
            // A grouped column is removed together with every column of its group, from group[0]
            // to the last entry. The sibling list is spliced around the whole run, and each
            // member's links are cleared, including its row leader.
            if (column.HasGroup())
            {
                IList<ColumnNode> group = column.GetGroup();
                ColumnNode first = group[0];
                ColumnNode last = group[group.Count - 1];
                // Assumes the group is contiguous in sibling order, so moving the list ends past
                // last or before first skips the whole group.
                if (GetFirstColumn() == first)
                {
                    SetFirstColumn(last.GetNext());
                }

                if (GetLastColumn() == last)
                {
                    SetLastColumn(first.GetPrevious());
                }

                if (first.PreviousSibling() != null)
                {
                    first.PreviousSibling().SetNextSibling(last.NextSibling());
                }

                if (last.NextSibling() != null)
                {
                    last.NextSibling().SetPreviousSibling(first.PreviousSibling());
                }

                foreach (ColumnNode member in group)
                {
                    member.SetParent((DocumentNode)null);
                    member.SetNextSibling((LayoutEntity)null);
                    member.SetPreviousSibling((LayoutEntity)null);
                    member.SetFirstInRow((ColumnNode)null);
                }
            }
            else
            {
                base.RemoveChild(d);
            }
        }
    }

    /// <summary>
    /// The builder position corresponding to the specific content node. Or null if the node is not supported.
    /// </summary>
    internal override CompositeNode5 GetInsertionParent(LayoutEntity d)
    {
        // Pages have no insertion parent. Columns are placed in a box chosen by GetColumnBox. Any
        // other node is cast to CompositeNode5 and placed under a neighbouring cell's parent or
        // under a column.
        if (d.Kind() == DocumentPartKinds.Page)
        {
            return null;
        }

        if (d.Kind() != DocumentPartKinds.Column)
        {
            return GetContentParent((CompositeNode5)d);
        }

        return GetColumnBox((ColumnNode)d);
    }

    internal override void AttachContent(DocumentNode d)
    {
        // Finds the column holding the attached node's last child. It then moves the note-area
        // content of every later column into fresh areas for that column before the base class
        // attaches the node.
        LayoutEntity entity = (LayoutEntity)((ContainerNode4)d).LastChildNode().FindAncestor(DocumentPartKinds.Column);
        MoveColumnContent((ColumnNode)entity, ((ColumnNode)entity).GetNext());
        base.AttachContent(d);
    }

    internal override void DetachContent()
    {
        // Moves note content from the next section's columns onto this section's last column. A
        // next section must exist, because GetFirstColumn is called on it without a null check.
        MoveColumnContent(GetLastColumn(), GetNextSection().GetFirstColumn());
        base.DetachContent();
    }

    [PropertyAccessor]
    internal BoxInfo GetFirstBox()
    {
        return (BoxInfo)firstBox;
    }

    internal void SetFirstBox(BoxInfo d)
    {
        firstBox = d;
    }

    [PropertyAccessor]
    internal BoxInfo GetLastBox()
    {
        return (BoxInfo)lastBox;
    }

    internal void SetLastBox(BoxInfo d)
    {
        lastBox = d;
    }

    internal ColumnNode GetFirstColumn()
    {
        return firstColumn;
    }

    internal void SetFirstColumn(ColumnNode d)
    {
        firstColumn = d;
    }

    internal ColumnNode GetLastColumn()
    {
        return lastColumn;
    }

    internal void SetLastColumn(ColumnNode d)
    {
        lastColumn = d;
    }

    internal SectionLayout GetNextSection()
    {
        return (SectionLayout)GetNextNode();
    }

    internal SectionLayout GetPreviousSection()
    {
        return (SectionLayout)GetPreviousNode();
    }

    [PropertyAccessor]
    internal PageSetup3 GetPageSetup()
    {
        return (PageSetup3)GetProperties();
    }

    internal LayoutContext GetLayoutContext()
    {
        return (LayoutContext)GetParent();
    }

    internal int GetLeftMarginLimit()
    {
        return GetMarginLimit(GetPageSetup().GetLeftMargin());
    }

    internal int GetRightMarginLimit()
    {
        return GetMarginLimit(GetPageSetup().GetRightMargin());
    }

    private int GetMarginLimit(int d)
    {
        checked
        {
            // When either margin is non-negative, a non-negative d gives 40% of the header
            // distance truncated to int, and a negative d gives the full header distance. Example:
            // a header distance of 720 with d = 100 gives 288. When both margins are negative, the
            // result is the constant 1073741823 whatever d is.
            if (GetPageSetup().GetLeftMargin() >= 0 || GetPageSetup().GetRightMargin() >= 0)
            {
                int reduced = unchecked((int)(GetPageSetup().GetHeaderDistance() * 0.4));
                int full = GetPageSetup().GetHeaderDistance();
                if (d >= 0)
                {
                    return reduced;
                }

                return full;
            }
            else
            {
                return 1073741823;
            }
        }
    }

    internal Point GetPageExtent(bool d)
    {
        // Uses the Office2013 compatibility mode by default.
        return GetPageExtent(CompatibilityMode.Office2013, d);
    }

    internal Point GetPageExtent(CompatibilityMode d, bool e)
    {
        return CreateGeometry().Measure(d, GetPageSetup().GetPageStartingNumber(), e, GetDocumentNode().IsModernLayout());
    }

    internal int GetPageWidth(bool d)
    {
        return CreateGeometry().Measure(ExtentKind.Page, d);
    }

    internal int GetColumnWidth(bool d)
    {
        return CreateGeometry().Measure(ExtentKind.Column, d);
    }

    /// <summary>
    /// Invalidates d's own note areas first. Then, for e and each column after it, it moves the
    /// children of that column's footnote and endnote areas into a new area cloned from the layout
    /// document's template for d. A separate clone is made for each source area.
    /// </summary>
    private void MoveColumnContent(ColumnNode d, ColumnNode e)
    {
        if (d.GetFootnoteArea() != null)
        {
            d.GetFootnoteArea().RaiseEvent(NodeKind5.Invalidated);
        }

        if (d.GetEndnoteArea() != null)
        {
            d.GetEndnoteArea().RaiseEvent(NodeKind5.Invalidated);
        }

        while (e != null)
        {
            checked
            {
                if (e.GetFootnoteArea() != null)
                {
                    var footnoteTemplate = GetLayoutContext().GetLayoutDocument().GetFootnoteTemplate();
                    LayoutNodeBase footnoteArea = footnoteTemplate.CloneFor((ContentSource)d, true);
                    e.GetFootnoteArea().MoveChildren(footnoteArea, false);
                }

                if (e.GetEndnoteArea() != null)
                {
                    var endnoteTemplate = GetLayoutContext().GetLayoutDocument().GetEndnoteTemplate();
                    LayoutNodeBase endnoteArea = endnoteTemplate.CloneFor((ContentSource)d, true);
                    e.GetEndnoteArea().MoveChildren(endnoteArea, false);
                }

                e = e.GetNext();
            }
        }
    }

    private PageGeometry CreateGeometry()
    {
        // A new PageGeometry is built on every call from the current page setup and document
        // settings, so measurements always reflect the latest properties.
        PageSetupSettings settings = new PageSetupSettings();
        settings.MarginLeft(GetPageSetup().GetTopMargin());
        settings.MarginTop(GetPageSetup().GetBottomMargin());
        settings.MarginRight(GetPageSetup().GetLeftMargin());
        settings.MarginBottom(GetPageSetup().GetRightMargin());
        settings.Gutter(GetPageSetup().GetSectionColumnCount());
        settings.MultiplePages(GetDocumentNode().MultiplePages());
        settings.FirstPageDifferent(GetDocumentNode().MirrorMargins());
        settings.Orientation(GetPageSetup().GetOrientation());
        SectionLayout firstSection = (SectionLayout)GetLayoutContext().GetFirstSection();
        // ShowHeaders is true only when this section's orientation matches that of the first
        // section in the layout context.
        settings.ShowHeaders(GetPageSetup().GetOrientation() == firstSection.GetPageSetup().GetOrientation());
        settings.MirrorMargins(!GetDocumentNode().GutterAtTop());
        settings.BookFold(GetPageSetup().GetRtlGutter());
        return new PageGeometry(settings);
    }

    internal TabStopList2 GetTabStops()
    {
        return GetFirstNode().GetTabStops();
    }

    internal bool ContinuesPreviousSection()
    {
        // The first section never continues another. Otherwise the page layouts must match; a
        // continuous start is then enough, while any other start also needs the non-modern layout
        // and SharesColumns to hold.
        if (IsFirst())
        {
            return false;
        }
        else
        {
            PageSetup3 previous = GetPreviousSection().GetPageSetup();
            if (!SharesPageLayout(previous, GetPageSetup()))
            {
                return false;
            }
            else
            {
                if (GetPageSetup().GetSectionStart() == ZenbeMex.SectionStart.Continuous)
                {
                    return true;
                }

                return !GetDocumentNode().IsModernLayout() && SharesColumns(previous, GetPageSetup());
            }
        }
    }

    /// <summary>
    /// Unlike ContinuesPreviousSection, this needs both a shared page layout and shared columns,
    /// with no continuous-start shortcut and no layout-mode check.
    /// </summary>
    internal static bool ContinuesSection(PageSetup3 d, PageSetup3 e)
    {
        return SharesPageLayout(d, e) && SharesColumns(d, e);
    }

    private static bool SharesColumns(PageSetup3 d, PageSetup3 e)
    {
        // Only e's start type is checked; d supplies just its column spacing count. Example:
        // counts of 2 and 2 with e starting a new column pass, while counts of 1 and 1 fail.
        return e.GetSectionStart() == ZenbeMex.SectionStart.NewColumn && e.GetColumnSpacingCount() > 1 && e.GetColumnSpacingCount() == d.GetColumnSpacingCount();
    }

    private static bool SharesPageLayout(PageSetup3 d, PageSetup3 e)
    {
        if (d.GetPageStartingNumber() == e.GetPageStartingNumber() && d.GetHeaderDistance() == e.GetHeaderDistance())
        {
            // A footer distance of 0 on either side counts as a match for any value.
            if (d.GetFooterDistance() == 0 || e.GetFooterDistance() == 0)
            {
                return true;
            }
            else
            {
                return d.GetFooterDistance() == e.GetFooterDistance();
            }
        }

        return false;
    }

    internal bool HasFootnotes()
    {
        // Computed once by scanning the section, then served from the cache until Reset clears it.
        if (footnotesState == 0)
        {
            footnotesState = (HasNotes(StoryType.Footnotes) ? 1 : (-1));
        }

        return footnotesState > 0;
    }

    internal bool HasEndnotes()
    {
        if (endnotesState == 0)
        {
            endnotesState = (HasNotes(StoryType.Endnotes) ? 1 : (-1));
        }

        return endnotesState > 0;
    }

    private CompositeNode5 GetColumnBox(ColumnNode d)
    {
        // A column that is not first in its row uses its row leader's box, so every column after
        // the first in a row shares that leader's box.
        if (!d.IsFirstInRow())
        {
            return d.GetFirstInRow().GetBox();
        }

        // A lone box with no children is reused instead of creating another.
        if (GetFirstBox() != null && GetFirstBox() == GetLastBox() && GetFirstBox().HasNoChildren())
        {
            return GetFirstBox();
        }

        ColumnNode previous = d.FindPrevious(true);
        ColumnNode next = d.FindNext(true);
        BoxInfo box = null;
        // With no column before or after, a new box is inserted, and InsertChild picks its
        // neighbours from the adjacent sections.
        if (previous == null && next == null)
        {
            box = new BoxInfo();
            InsertChild(null, null, box, true);
            return box;
        }

        BoxPlacement placement = GetBoxPlacement(previous, next);
        checked
        {
            // afterPrevious is true only when AfterPrevious is set and BeforeNext is not.
            bool afterPrevious = (placement & (BoxPlacement.BeforeNext | BoxPlacement.AfterPrevious)) == BoxPlacement.AfterPrevious;
            // nextBox is the box right after previous's box when previous exists, and next's box
            // otherwise; the BeforeNext cases use it.
            BoxInfo nextBox = ((previous != null) ? ((BoxInfo)previous.GetBox().GetNext()) : ((BoxInfo)next.GetBox()));
            switch (placement & ~(BoxPlacement.BeforeNext | BoxPlacement.AfterPrevious))
            {
                case BoxPlacement.CreateNew:
                    box = new BoxInfo();
                    InsertChild(afterPrevious ? previous.GetBox() : null, afterPrevious ? null : nextBox, box, true);
                    break;
                case BoxPlacement.UseExisting:
                    box = (afterPrevious ? previous.GetBox() : nextBox);
                    break;
                case BoxPlacement.SplitExisting:
                    // After SplitAt, the AfterPrevious case takes previous's box and the
                    // BeforeNext case takes the box now following it.
                    previous.GetBox().SplitAt(previous);
                    box = ((!afterPrevious) ? previous.GetBox().GetNext() : previous.GetBox());
                    break;
            }

            // The chosen box widens the section's range only when the range is empty or the box
            // sits right before the first box or right after the last box. A box inside the range
            // leaves the range unchanged.
            if (GetFirstBox() == null || GetFirstBox().GetPrevious() == box)
            {
                SetFirstBox(box);
            }

            if (GetLastBox() == null || GetLastBox().GetNext() == box)
            {
                SetLastBox(box);
            }

            return box;
        }
    }

    /// <summary>
    /// Chooses CreateNew, UseExisting or SplitExisting plus a side flag. It checks which neighbour
    /// columns lie in this section, whether they share a box, and whether the relevant section
    /// continues its predecessor. Example: if previous and next are both in other sections and in
    /// the same box, the result is UseExisting after previous when this section continues, and
    /// otherwise SplitExisting taking the box before next.
    /// </summary>
    private BoxPlacement GetBoxPlacement(ColumnNode d, ColumnNode e)
    {
        if (d == null && e == null)
        {
            throw new InvalidOperationException();
        }

        // With only a previous column, its box is shared when it lies in another section and this
        // section continues; otherwise a new box follows it.
        if (e == null)
        {
            if (this == d.GetSection() || !ContinuesPreviousSection())
            {
                return BoxPlacement.CreateNew | BoxPlacement.AfterPrevious;
            }

            return BoxPlacement.UseExisting | BoxPlacement.AfterPrevious;
        }
        else
        {
            // With only a next column, its box is shared when next lies in another section that
            // continues its predecessor; otherwise a new box goes before it.
            if (d == null)
            {
                if (this == e.GetSection() || !e.GetSection().ContinuesPreviousSection())
                {
                    return BoxPlacement.CreateNew | BoxPlacement.BeforeNext;
                }

                return BoxPlacement.UseExisting | BoxPlacement.BeforeNext;
            }
            else if (this == d.GetSection() && this == e.GetSection())
            {
                return BoxPlacement.CreateNew | BoxPlacement.AfterPrevious;
            }
            else if (this != d.GetSection() && this != e.GetSection())
            {
                if (d.GetBox() == e.GetBox())
                {
                    if (ContinuesPreviousSection())
                    {
                        return BoxPlacement.UseExisting | BoxPlacement.AfterPrevious;
                    }

                    return BoxPlacement.SplitExisting | BoxPlacement.BeforeNext;
                }
                else if (!ContinuesPreviousSection())
                {
                    if (e.GetSection().ContinuesPreviousSection())
                    {
                        return BoxPlacement.UseExisting | BoxPlacement.BeforeNext;
                    }

                    return BoxPlacement.CreateNew | BoxPlacement.AfterPrevious;
                }
                else
                {
                    return BoxPlacement.UseExisting | BoxPlacement.AfterPrevious;
                }
            }
            else if (this != d.GetSection())
            {
                // Here previous is in another section and next is in this one. A box they share is
                // split, with previous keeping its part; otherwise previous's box is shared only
                // if this section continues.
                if (d.GetBox() == e.GetBox())
                {
                    return BoxPlacement.SplitExisting | BoxPlacement.AfterPrevious;
                }

                if (ContinuesPreviousSection())
                {
                    return BoxPlacement.UseExisting | BoxPlacement.AfterPrevious;
                }

                return BoxPlacement.CreateNew | BoxPlacement.AfterPrevious;
            }
            else
            {
                // Here previous is in this section and next is in another. A shared box is split;
                // otherwise the box after previous's box is used when next's section continues,
                // and a new box follows previous when it does not.
                if (d.GetBox() == e.GetBox())
                {
                    return BoxPlacement.SplitExisting | BoxPlacement.BeforeNext;
                }

                if (e.GetSection().ContinuesPreviousSection())
                {
                    return BoxPlacement.UseExisting | BoxPlacement.BeforeNext;
                }

                return BoxPlacement.CreateNew | BoxPlacement.AfterPrevious;
            }
        }
    }

    private CompositeNode5 GetContentParent(CompositeNode5 d)
    {
        // The first content placed in the section creates its columns.
        if (GetFirstColumn() == null)
        {
            return CreateColumns();
        }

        return FindNeighbourParent(d);
    }

    private CompositeNode5 CreateColumns()
    {
        // Creates one column per column spacing count. With a count of 0, called from
        // GetContentParent, nothing is created and null is returned, because firstColumn was null
        // on entry.
        int count = GetPageSetup().GetColumnSpacingCount();
        ColumnNode previous = null;
        while (0 < count--)
        {
            ColumnNode column = new ColumnNode();
            // Each column's row leader is the first column created here, copied forward from the
            // previous column.
            column.SetFirstInRow((previous != null) ? ((ColumnNode)previous.GetFirstInRow()) : column);
            InsertChild(previous, null, column, true);
            previous = column;
        }

        return GetFirstColumn();
    }

    private CompositeNode5 FindNeighbourParent(CompositeNode5 d)
    {
        // Content goes beside the nearest earlier cell already placed under a parent, or else
        // beside the nearest later one; with neither, it goes to the first column.
        CompositeNode5 cell = FindPreviousPlacedCell(d);
        if (cell == null)
        {
            cell = FindNextPlacedCell(d);
        }

        if (cell != null)
        {
            return cell.Parent();
        }

        return GetFirstColumn();
    }

    private BoxInfo FindPreviousLastBox()
    {
        SectionLayout section = GetPreviousSection();
        // Skips sections with no last box and any section whose last box is this section's first
        // box, so a shared box is never chosen as its own neighbour.
        while (section != null && (section.GetLastBox() == null || GetFirstBox() == section.GetLastBox()))
        {
            section = section.GetPreviousSection();
        }

        if (section != null)
        {
            return section.GetLastBox();
        }

        return null;
    }

    private BoxInfo FindNextFirstBox()
    {
        SectionLayout section = GetNextSection();
        while (section != null && (section.GetFirstBox() == null || GetLastBox() == section.GetFirstBox()))
        {
            section = section.GetNextSection();
        }

        if (section != null)
        {
            return section.GetFirstBox();
        }

        return null;
    }

    /// <summary>
    /// Requires d to be a LayoutCell; returns null when no later cell has a parent.
    /// </summary>
    private static CompositeNode5 FindNextPlacedCell(CompositeNode5 d)
    {
        LayoutCell cell = (LayoutCell)d;
        while (cell != null)
        {
            cell = cell.GetNextCell();
            if (cell != null && cell.Parent() != null)
            {
                break;
            }
        }

        return cell;
    }

    /// <summary>
    /// The mirror of FindNextPlacedCell, stepping backwards; returns null when no earlier cell has
    /// a parent.
    /// </summary>
    private static CompositeNode5 FindPreviousPlacedCell(CompositeNode5 d)
    {
        LayoutCell cell = (LayoutCell)d;
        while (cell != null)
        {
            cell = cell.GetPreviousCell();
            if (cell != null && cell.Parent() != null)
            {
                break;
            }
        }

        return cell;
    }

    private bool HasNotes(StoryType d)
    {
        // Walks the node tree forward from the section's first node and stops at the next section
        // boundary. The first node is never tested, because MoveNext runs before the first check.
        // Returns true at the first footnote reference whose story kind matches d.
        LayoutNode11 start = GetFirstNode();
        NodeCursor2 cursor = GetLayoutContext().GetNodeTree().CreateCursor();
        cursor.MoveTo(start);
        while (cursor.MoveNext())
        {
            LayoutNode11 node = (LayoutNode11)cursor.GetCurrent();
            if (NodeTypes.IsSectionBoundary(node.NodeType))
            {
                break;
            }

            if (node.IsReference() && node is FootnoteItem && node.StoryKind() == d)
            {
                return true;
            }
        }

        return false;
    }
}
