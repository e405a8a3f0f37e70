/*
 * Represents one page in a chain of pages that hold LayoutColumn segments: it tracks its first and
 * last segment, moves segments to a new page when it is split or an end marker arrives, and keeps
 * the page pointers of its BoundsInfo marker in step. Page numbers are found by locating the page
 * in the document's page cursor and counting from the first page of the numbering section, with
 * parity changes taken from that section's start setting. StartPosition and EndPosition give the
 * usable extent, which active start and end borders may narrow. Shape lists above and below the
 * content are built lazily and are thrown away by ApplyFlags when bit 1 is set.
 */
using System;

internal sealed class PageNode : CellItem, IPropertyHolder {
    /// <summary>
    /// Returned by Header(); a non-null value keeps an otherwise empty page attached in RemoveNode.
    /// </summary>
    private Attribute2 footnote;
    /// <summary>
    /// Returned by Descriptor(); like the footnote field, a non-null value stops an emptied page
    /// from being detached.
    /// </summary>
    private EndnoteBlock endnote;
    /// <summary>
    /// Optional border whose pending value can raise StartPosition; SetStartBorder also makes this
    /// page its container.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute]
    private TableRowLayout startBorder;
    /// <summary>
    /// Optional border whose bound value can lower EndPosition.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute]
    private TableRowLayout endBorder;
    /// <summary>
    /// Created on first use by Tracker(), and only while the page has a parent.
    /// </summary>
    private GridBuilder tracker;
    /// <summary>
    /// Lazily created; ApplyLayoutChanges compares against this collection and stores new ranges
    /// into it, and ClearRanges drops it together with verticalRanges.
    /// </summary>
    private ElementCollection horizontalRanges;
    private ElementCollection verticalRanges;
    /// <summary>
    /// Four cached shape lists, split by whether duqs() is non-negative. EnsureTicCollections and
    /// EnsureLayoutTics build them, and ApplyFlags with bit 1 resets them to null.
    /// </summary>
    private System.Collections.Generic.List<LinkedShape> borderShapesBelow;
    private System.Collections.Generic.List<LinkedShape> borderShapesAbove;
    private System.Collections.Generic.List<LinkedShape> layoutShapesBelow;
    private System.Collections.Generic.List<LinkedShape> layoutShapesAbove;

    public PageNode() {
    }

    internal override LayoutElementKinds Kind() {
        return LayoutElementKinds.Page;
    }

    /// <summary>
    /// Adds a column to this page. It becomes the first segment if the page has none or the column
    /// sits just before the current first, and the last segment if the page has none or the column
    /// sits just after the current last.
    /// </summary>
    internal override void UpdateLinks(LayoutEntity2 entity) {
        // Flags 3 sets bits 1 and 2; bit 1 also drops the cached shape lists through ApplyFlags
        // below, unless the base reports the flags as handled.
        this.ApplyFlags((ChangeFlags)3u);
        LayoutColumn column = (LayoutColumn)entity;
        column.SetContainer((CellItem)this);
        if (this.FirstSegment() == null || column.NextSibling() == this.FirstSegment()) {
            this.ezir(entity);
        }

        if (this.LastSegment() == null || column.PreviousSibling() == this.LastSegment()) {
            this.ezit(entity);
        }

        // Only a group head updates the marker: cbqv is pointed at this page when cbqy is this
        // column, and cbqx when cbqw is unset or cbqz belongs to this column's group.
        if (column.IsGroupHead()) {
            this.SyncParent();
            if (column.GetMarker().cbqy() == column) {
                column.GetMarker().cbqv(this);
            }

            if (column.GetMarker().cbqw() == null || column.GetMarker().cbqz()?.Group() == column) {
                column.GetMarker().cbqx(this);
            }
        }
    }

    /// <summary>
    /// Removes the column's whole group from this page, but only when the group reports HasNoNotes.
    /// The first and last segments move to neighbouring entries that still belong to this page,
    /// marker pointers naming this page move to the neighbouring page or are cleared, and the page
    /// detaches itself once it holds no segments, Header or Descriptor.
    /// </summary>
    internal override void RemoveNode(LayoutEntity2 entity, bool flag) {
        this.ApplyFlags((ChangeFlags)3u);
        LayoutColumn group = ((LayoutColumn)entity).Group();
        if (!group.HasNoNotes()) {
            return;
        }

        LayoutColumn next = group.NextLayoutEntry(true);
        // MarkIfMatched gets the neighbour before it is filtered by page, so a following entry on
        // another page is still passed to it.
        FlagPropagator.MarkIfMatched(next);
        // A neighbour on another page counts as none, so a first or last segment set from it
        // becomes null.
        if (next != null && next.Story() != this) {
            next = null;
        }

        LayoutColumn previous = group.PreviousLayoutEntry(true);
        if (previous != null && previous.Story() != this) {
            previous = null;
        }

        if (group == this.LastRootSegment()) {
            // The previous entry's group start, not the entry itself, becomes the new last
            // segment.
            this.ezit(previous != null ? previous.FindGroupStart() : null);
        }

        if (group == this.StartSegment()) {
            this.ezir(next);
        }

        this.SyncParent();
        if (group.GetMarker().cbqu() == this) {
            // cbqv moves to the next page only when that page shares this marker; otherwise it is
            // cleared.
            group.GetMarker().cbqv(this.NextNode() != null && this.NextNode().GetMarker() == group.GetMarker() ? this.NextNode() : null);
        }

        if (group.GetMarker().cbqw() == this) {
            // Runs after the cbqu update above, so if that update cleared cbqu, cbqx is cleared as
            // well.
            group.GetMarker().cbqx(this.PreviousNode() != null && group.GetMarker().cbqu() != null ? this.PreviousNode() : null);
        }

        // Every column of the group loses its container, not just the group head.
        foreach (LayoutColumn item in group.GetGroupColumns()) {
            item.SetContainer((CellItem)null);
        }

        // A page with no segments and neither a Header nor a Descriptor is removed from its chain.
        if (this.StartSegment() == null && this.Header() == null && this.Descriptor() == null) {
            this.Detach();
        }
    }

    /// <summary>
    /// Ends this page at the column's group and moves every later segment, as returned by
    /// ezil(next, null), into a new PageNode. At least one segment must follow the group, since
    /// list[0] and the last element become the new page's first and last segments.
    /// </summary>
    internal void SplitFrom(LayoutColumn column) {
        LayoutColumn group = column.Group();
        LayoutColumn next = group.NextLayoutEntry(true);
        this.ezit(group.FindGroupStart());
        PageNode page = new PageNode();
        System.Collections.Generic.List<LayoutEntity2> list = this.ezil(next, null);
        for (int i = 0; i < list.Count; i++) {
            LayoutColumn moved = (LayoutColumn)list[i];
            moved.ApplyFlags((ChangeFlags)3u);
            moved.SetContainer((CellItem)page);
        }

        page.ezir(list[0]);
        page.ezit(list[list.Count - 1]);
        // The new page takes the marker of its first segment before the group heads re-point their
        // markers.
        page.aqwy((CellClone)page.FirstSegment().GetMarker());
        for (int j = 0; j < list.Count; j++) {
            LayoutColumn moved = (LayoutColumn)list[j];
            // For each moved group head, the marker's cbqv and cbqx are set to the pages (Story)
            // that now hold its cbqy and cbqz columns, and then yff is called.
            if (moved.IsGroupHead()) {
                moved.GetMarker().cbqv(moved.GetMarker().cbqy().Story());
                moved.GetMarker().cbqx(moved.GetMarker().cbqz().Story());
                moved.GetMarker().yff();
            }
        }

        page.FirstSegment().GetMarker().yfb(this, null, page, true);
    }

    /// <summary>
    /// An end-marker column moves all of this page's segments into a new page and leaves this page
    /// empty. Any other column splits this page after the column's group through SplitFrom.
    /// </summary>
    internal override void InsertChild(LayoutEntity2 entity, CellItem target) {
        LayoutColumn column = (LayoutColumn)entity;
        if (column.IsEndMarker()) {
            PageNode page = new PageNode();
            // The new page is passed to this page's clex().yfb before any segment moves.
            // PreviousLink here is the page that NextNode returns.
            this.clex().yfb(this, this.PreviousLink(), page, true);
            System.Collections.Generic.List<LayoutEntity2> list = this.ezil(null, null);
            for (int i = 0; i < list.Count; i++) {
                ((LayoutColumn)list[i]).SetContainer((CellItem)page);
            }

            // Containers are all reassigned in the first pass, and marker pointers that named this
            // page are redirected in this second pass. This page's own marker keeps its cbqu
            // pointing here.
            for (int j = 0; j < list.Count; j++) {
                BoundsInfo marker = ((LayoutColumn)list[j]).GetMarker();
                if (marker.cbqw() == this) {
                    marker.cbqx(page);
                }

                if (marker != this.GetMarker() && marker.cbqu() == this) {
                    marker.cbqv(page);
                }
            }

            page.ezir(list[0]);
            page.ezit(list[list.Count - 1]);
            // Clearing the first and last segments and both range collections leaves this page
            // empty, but it is not detached here.
            this.ezir(null);
            this.ezit(null);
            this.ClearRanges();
        }
        else {
            this.SplitFrom(column);
        }
    }

    /// <summary>
    /// When the base returns true the flags are handled there and the caches stay. Otherwise bit 1
    /// discards all four shape lists, so the Ensure methods rebuild them on their next call.
    /// </summary>
    internal override bool ApplyFlags(ChangeFlags flags) {
        if (base.ApplyFlags(flags)) {
            return true;
        }

        if ((flags & (ChangeFlags)1) != 0) {
            this.borderShapesBelow = null;
            this.borderShapesAbove = null;
            this.layoutShapesBelow = null;
            this.layoutShapesAbove = null;
        }

        return false;
    }

    /// <summary>
    /// Does nothing unless the first segment's Left and Top are both something other than
    /// int.MinValue. If the start, the end or the horizontal ranges (checked with absg) changed,
    /// the new horizontal items go to the tracker and every segment gets flag 1. The ranges are
    /// stored with absi only when nothing changed.
    /// </summary>
    internal void ApplyLayoutChanges(int start, int end, ElementCollection horizontal, ElementCollection vertical) {
        if (this.FirstSegment() != null && this.FirstSegment().Left() != int.MinValue && this.FirstSegment().Top() != int.MinValue) {
            if (this.StartPosition() != start || this.EndPosition() != end || !this.HorizontalRanges().absg(horizontal)) {
                foreach (FloatingLayoutBase item in horizontal) {
                    this.Tracker().dxxh(item, true, false);
                }

                this.Tracker().dxxp();
                this.Tracker().dxxl();
                for (LayoutEntity2 entity = this.FirstSegment(); entity != null; entity = entity.NextSibling()) {
                    entity.SetFlag((ChangeFlags)1u);
                }
            }
            else {
                this.HorizontalRanges().absi(horizontal);
                this.VerticalRanges().absi(vertical);
            }
        }
    }

    internal override bool IsFirstInChain() {
        return this.PreviousNode() == null;
    }

    internal override bool IsLastInChain() {
        return this.NextNode() == null;
    }

    internal override System.Drawing.Point Origin() {
        return this.Location();
    }

    /// <summary>
    /// Left becomes 0. The efms value is 0 for a page that starts a new story, and otherwise the
    /// Bottom of the page reached through NextLink. The width hint and index come from the marker's
    /// TopMargin and BottomMargin.
    /// </summary>
    internal void ResetLayout() {
        this.SetLeft(0);
        this.efms(this.StartsNewStory() ? 0 : this.NextLink().Bottom());
        PageSetupData setup = this.GetMarker().cbrc();
        this.SetWidthHint(setup.TopMargin());
        this.SetIndex(setup.BottomMargin());
    }

    /// <summary>
    /// The following page is the one reached through PreviousLink, and PreviousNode below uses
    /// NextLink. IsFirstInChain, IsLastInChain and ShouldMirrorMargins all depend on this mapping.
    /// </summary>
    internal PageNode NextNode() {
        return (PageNode)this.PreviousLink();
    }

    internal PageNode PreviousNode() {
        return (PageNode)this.NextLink();
    }

    internal LayoutColumn FirstSegment() {
        return (LayoutColumn)this.eziq();
    }

    internal LayoutColumn LastSegment() {
        return (LayoutColumn)this.ezis();
    }

    internal TableRowLayout StartBorder() {
        return this.startBorder;
    }

    /// <summary>
    /// Makes this page the border's container; null just clears the field.
    /// </summary>
    internal void SetStartBorder(TableRowLayout border) {
        if (border != null) {
            border.SetContainer((CellItem)this);
        }

        this.startBorder = border;
    }

    internal TableRowLayout EndBorder() {
        return this.endBorder;
    }

    internal void SetEndBorder(TableRowLayout border) {
        if (border != null) {
            border.SetContainer((CellItem)this);
        }

        this.endBorder = border;
    }

    public Attribute2 Header() {
        return this.footnote;
    }

    public void SetFootnote(Attribute2 value) {
        this.footnote = value;
    }

    public EndnoteBlock Descriptor() {
        return this.endnote;
    }

    public void SetEndnote(EndnoteBlock value) {
        this.endnote = value;
    }

    /// <summary>
    /// Depends on parity: the marker's cbqv takes IsOddNumbered(), so odd and even pages can get
    /// different X values.
    /// </summary>
    internal override int LeftOffset {
        get {
            return this.GetMarker().cbqv(this.IsOddNumbered()).X;
        }
    }

    /// <summary>
    /// Measured back from Width(): a width of 12240 and a marker Y of 1440 give 10800.
    /// </summary>
    internal override int TopOffset {
        get {
            return this.Width() - this.GetMarker().cbqv(this.IsOddNumbered()).Y;
        }
    }

    /// <summary>
    /// Starts from the marker's parity-dependent cbqx value and can only move later, when the start
    /// border is active. A base of 1440 with a pending value of 2000 gives 2000; with a pending
    /// value of 1000 it stays 1440.
    /// </summary>
    internal int StartPosition() {
        int position = this.GetMarker().cbqx(this.IsOddNumbered());
        if (this.IsBorderActive(this.StartBorder())) {
            position = System.Math.Max(position, this.StartBorder().GetPendingValue());
        }

        return position;
    }

    /// <summary>
    /// A border counts only when it is present, holds a pending value and does not report negative
    /// space.
    /// </summary>
    internal bool IsBorderActive(TableRowLayout border) {
        if (border == null) {
            return false;
        }

        if (!border.HasPendingValue()) {
            return false;
        }

        return !border.HasNegativeSpace();
    }

    /// <summary>
    /// Mirrors StartPosition: BaseOffset can only be lowered, by an active end border. A base of
    /// 14400 with a bound value of 14000 gives 14000.
    /// </summary>
    internal int EndPosition() {
        int position = this.BaseOffset();
        if (this.IsBorderActive(this.EndBorder())) {
            position = System.Math.Min(position, this.EndBorder().TakeBoundValue());
        }

        return position;
    }

    /// <summary>
    /// Clamped at zero, so a start of 2000 and an end of 1800 give 0 rather than -200.
    /// </summary>
    internal override int Length() {
        return System.Math.Max(0, this.EndPosition() - this.StartPosition());
    }

    /// <summary>
    /// The marker setup's BottomMargin minus the parity-dependent cbrg value: 15840 and 1440 give
    /// 14400.
    /// </summary>
    internal int BaseOffset() {
        int bottom = this.GetMarker().cbrc().BottomMargin();
        int offset = this.GetMarker().cbrg(this.IsOddNumbered());
        return bottom - offset;
    }

    internal LayoutColumn StartSegment() {
        return this.FirstSegment();
    }

    internal LayoutColumn LastRootSegment() {
        if (this.LastSegment() != null) {
            return this.LastSegment().Group();
        }

        return null;
    }

    /// <summary>
    /// Tries CellItem.ezil first. If that finds nothing, it falls back to the next or previous
    /// layout entry, accepted only when it has the same container as the entity. Going backward
    /// returns that entry's group start. Entities that are not LayoutColumn give null.
    /// </summary>
    internal override LayoutEntity2 FindSibling(LayoutEntity2 entity, bool forward) {
        if (entity is LayoutColumn) {
            LayoutEntity2 result = CellItem.ezil(this, entity, forward);
            if (result != null) {
                return result;
            }

            LayoutColumn column = (forward ? ((LayoutColumn)entity).NextLayoutEntry(true) : ((LayoutColumn)entity).PreviousLayoutEntry(true));
            if (column != null && column.GetContainer() == entity.GetContainer()) {
                result = (forward ? column : column.FindGroupStart());
                return result;
            }
        }

        return null;
    }

    [ZenbeMex.XAttr.DisplayNameAttribute]
    public BoundsInfo GetMarker() {
        return (BoundsInfo)this.clex();
    }

    /// <summary>
    /// Walks forward from first, or from the start segment when first is null, while entries still
    /// belong to this page, and includes last if it is reached. A last that is never met lets the
    /// walk run to the end of the page.
    /// </summary>
    internal System.Collections.Generic.List<LayoutColumn> CollectSiblings(LayoutColumn first, LayoutColumn last) {
        if (first == null) {
            first = this.StartSegment();
        }

        System.Collections.Generic.List<LayoutColumn> list = new System.Collections.Generic.List<LayoutColumn>();
        for (; first != null && this == first.Story(); first = first.NextLayoutEntry(true)) {
            list.Add(first);
            if (first == last) {
                break;
            }
        }

        return list;
    }

    /// <summary>
    /// Gives the page's position in the context's yfh cursor, or -1 when there is no context or the
    /// page is not found.
    /// </summary>
    internal int PageIndex() {
        DocumentContext3 context = (DocumentContext3)this.aqxa();
        if (context != null && context.yfh().Find(this)) {
            return context.yfh().Position();
        }

        return -1;
    }

    internal int PageNumber() {
        return this.ComputePageNumber(forMirroring: false);
    }

    /// <summary>
    /// Counts from the first page of the section found by FindNumberingSection: number = start +
    /// this page's cursor position − that first page's position. Returns -1 without a marker or an
    /// aqxa context. When IsCachingPageNumber holds, a cached value is returned if azid() reports
    /// one; otherwise the computed value is stored.
    /// </summary>
    private int ComputePageNumber(bool forMirroring) {
        if (this.clex() == null || this.aqxa() == null) {
            return -1;
        }

        if (this.IsCachingPageNumber() && this.aqwz().elbt().azid()) {
            return this.aqwz().elbt().azic();
        }

        CursorList<PageNode> pages = this.aqwz().elbl().yfh();
        pages.Find(this);
        int pageIndex = pages.Position();
        BoundsInfo section = this.FindNumberingSection();
        PageSetupData setup = section.cbrc();
        pages.Find(section.cbqu());
        int firstIndex = pages.Position();
        // Without an explicit start value the section counts from 1.
        int startNumber = setup.HasLineNumberStart() ? setup.LineNumberStart() : 1;

        // The start value goes up by one when efpg holds for it and the section starts on
        // EvenPage, or when efpg does not hold and the section starts on OddPage.
        if (MathUtil.efpg((long)startNumber) ? (setup.SectionStart() == ZenbeMex.SectionStart.EvenPage) : (setup.SectionStart() == ZenbeMex.SectionStart.OddPage)) {
            startNumber++;
        }

        // When the section's first page reports ezit(), counting begins one position later. With
        // start 1, the first page at position 4 and this page at 6, the result is 2 instead of 3.
        if (section.cbqu().ezit()) {
            firstIndex++;
        }
        else if (this.dejv().eecu() && section.cbqu().GetMarker() != section && section.cbqu().PageNumber() % 2 != startNumber % 2) {
            // Reached only when dejv().eecu() holds, the section's first page belongs to another
            // marker, and that page's own PageNumber differs in parity from start. This recurses
            // into the other page's number.
            startNumber--;
        }

        int number = startNumber + pageIndex - firstIndex;
        // Only ShouldMirrorMargins asks for this. It subtracts one more when the numbering section
        // is not this page's own marker and that marker's first page reports ezit().
        if (forMirroring) {
            bool otherSection = section != this.GetMarker();
            bool firstIsBlank = this.GetMarker().cbqu().ezit();
            if (otherSection && firstIsBlank) {
                number--;
            }
        }

        if (this.IsCachingPageNumber()) {
            this.aqwz().elbt().azic(number);
        }

        return number;
    }

    /// <summary>
    /// Built on PageNumber, so it can use the cached number and gets efpg of -1 for an unattached
    /// page.
    /// </summary>
    internal bool IsOddNumbered() {
        return MathUtil.efpg((long)this.PageNumber());
    }

    /// <summary>
    /// A page that starts a new story uses LineNumberInterval; any other page uses
    /// LineNumberOffset.
    /// </summary>
    internal int PaperDimension() {
        PageSetupData setup = this.GetMarker().cbrc();
        if (!this.StartsNewStory()) {
            return setup.LineNumberOffset();
        }

        return setup.LineNumberInterval();
    }

    internal bool IsLandscape() {
        return this.GetMarker().cbrc().Orientation() == ZenbeMex.Orientation.Landscape;
    }

    internal GridBuilder Tracker() {
        return this.TrackerOrCreate(create: true);
    }

    /// <summary>
    /// Returns null for a page without a parent, even when create is true and a tracker already
    /// exists.
    /// </summary>
    internal GridBuilder TrackerOrCreate(bool create) {
        if (!this.HasParent()) {
            return null;
        }

        if (this.tracker == null && create) {
            this.tracker = new GridBuilder(this);
        }

        return this.tracker;
    }

    internal ElementCollection HorizontalRanges() {
        return this.HorizontalRangesOrCreate(create: true);
    }

    /// <summary>
    /// Passing false returns null instead of allocating when no collection exists yet;
    /// VerticalRangesOrCreate works the same way.
    /// </summary>
    internal ElementCollection HorizontalRangesOrCreate(bool create) {
        if (this.horizontalRanges == null && create) {
            this.horizontalRanges = new ElementCollection();
        }

        return this.horizontalRanges;
    }

    internal void ClearRanges() {
        this.horizontalRanges = null;
        this.verticalRanges = null;
    }

    internal ElementCollection VerticalRanges() {
        return this.VerticalRangesOrCreate(create: true);
    }

    internal ElementCollection VerticalRangesOrCreate(bool create) {
        if (this.verticalRanges == null && create) {
            this.verticalRanges = new ElementCollection();
        }

        return this.verticalRanges;
    }

    /// <summary>
    /// Needs a previous page and a first segment that starts a new story. Returns true when this
    /// page's parity does not fit its section start. Otherwise, with dejv().eecu() and an explicit
    /// start value, returns true when the preceding page has the same parity. A preceding ezit()
    /// page is skipped once, and the answer is false if the page before it is missing, also reports
    /// ezit(), or shares this marker.
    /// </summary>
    internal bool ShouldMirrorMargins() {
        if (this.PreviousNode() == null) {
            return false;
        }

        if (this.FirstSegment() == null) {
            return false;
        }

        if (!this.FirstSegment().StartsNewStory()) {
            return false;
        }

        // Uses the mirroring variant of the number, which can be one lower than PageNumber.
        bool isOdd = MathUtil.efpg((long)this.ComputePageNumber(forMirroring: true));
        ZenbeMex.SectionStart sectionStart = this.GetMarker().cbrc().SectionStart();
        bool matchesStart;
        if (sectionStart == ZenbeMex.SectionStart.EvenPage) {
            matchesStart = !isOdd;
        }
        else if (sectionStart == ZenbeMex.SectionStart.OddPage) {
            matchesStart = isOdd;
        }
        else {
            // Sections with any other start setting accept either parity.
            matchesStart = true;
        }

        if (!matchesStart) {
            return true;
        }

        if (!this.dejv().eecu()) {
            return false;
        }

        if (!this.GetMarker().cbrc().HasLineNumberStart()) {
            return false;
        }

        PageNode previous = this.PreviousNode();
        if (previous.ezit()) {
            previous = previous.PreviousNode();
            if (previous == null || previous.ezit() || previous.GetMarker() == this.GetMarker()) {
                return false;
            }
        }

        return previous.IsOddNumbered() == isOdd;
    }

    /// <summary>
    /// Offset of the first row from the left border of the table's first row. X is the plain
    /// difference, and Y also subtracts the table's total width. A current point of (500, 3000), a
    /// first point of (100, 200) and a total width of 1000 give (400, 1800).
    /// </summary>
    internal System.Drawing.Point RowOffset() {
        if (this.ezit() || this.StartSegment().ahvb().Kind() != LayoutElementKinds.Row) {
            return System.Drawing.Point.Empty;
        }

        ParagraphNode3 row = (ParagraphNode3)this.StartSegment().ahvb();
        if (!row.doco()) {
            return System.Drawing.Point.Empty;
        }

        TableLayoutNode table = row.cxis().GetParentTable();
        System.Drawing.Point first = table.GetFirstRow().GetLeftBorder().GetOffset();
        System.Drawing.Point current = row.GetOffset();
        return new System.Drawing.Point(current.X - first.X, current.Y - table.GetTotalWidth() - first.Y);
    }

    /// <summary>
    /// Builds the border shape lists once; the early return needs both lists. Start-border shapes
    /// are added before end-border shapes, and that order decides which duplicates
    /// SpreadDuplicateKeys moves.
    /// </summary>
    internal void EnsureTicCollections() {
        if (this.borderShapesBelow != null && this.borderShapesAbove != null) {
            return;
        }

        this.borderShapesBelow = new System.Collections.Generic.List<LinkedShape>();
        this.borderShapesAbove = new System.Collections.Generic.List<LinkedShape>();
        if (this.StartBorder() != null) {
            PageNode.CollectShapes(this.StartBorder(), this.borderShapesBelow, this.borderShapesAbove);
        }

        if (this.EndBorder() != null) {
            PageNode.CollectShapes(this.EndBorder(), this.borderShapesBelow, this.borderShapesAbove);
        }

        this.SpreadDuplicateKeys(this.borderShapesBelow);
        this.SpreadDuplicateKeys(this.borderShapesAbove);
    }

    /// <summary>
    /// Same pattern as EnsureTicCollections, but over this page's own content plus the shapes that
    /// CollectMergedCellShapes adds.
    /// </summary>
    internal void EnsureLayoutTics() {
        if (this.layoutShapesBelow != null && this.layoutShapesAbove != null) {
            return;
        }

        this.layoutShapesBelow = new System.Collections.Generic.List<LinkedShape>();
        this.layoutShapesAbove = new System.Collections.Generic.List<LinkedShape>();
        PageNode.CollectShapes(this, this.layoutShapesBelow, this.layoutShapesAbove);
        this.CollectMergedCellShapes(this.layoutShapesBelow, this.layoutShapesAbove);
        this.SpreadDuplicateKeys(this.layoutShapesBelow);
        this.SpreadDuplicateKeys(this.layoutShapesAbove);
    }

    /// <summary>
    /// Makes fkbf values distinct within each key by adding each item's position in its duplicate
    /// group, so keys 5, 5, 5, 8 become 5, 6, 7, 8. The first item of a group keeps its key,
    /// positions follow list order, and items are changed in place. Lists of zero or one item are
    /// left untouched.
    /// </summary>
    private void SpreadDuplicateKeys(System.Collections.Generic.List<LinkedShape> shapes) {
        if (shapes == null || shapes.Count <= 1) {
            return;
        }

        System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<SortableItem>> dictionary = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<SortableItem>>();
        foreach (LinkedShape item in shapes) {
            int key = ((SortableItem)item).fkbf;
            if (!dictionary.TryGetValue(key, out var value)) {
                dictionary.Add(key, value = new System.Collections.Generic.List<SortableItem>());
            }

            value.Add((SortableItem)item);
        }

        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<SortableItem>> item2 in dictionary) {
            if (item2.Value.Count > 1) {
                for (int i = 1; i < item2.Value.Count; i++) {
                    item2.Value[i].fkbf += i;
                }
            }
        }
    }

    /// <summary>
    /// When the first segment's clex() differs from this page's, the page adopts it with aqwy and
    /// clears both borders. With no start segment nothing changes.
    /// </summary>
    private void SyncParent() {
        if (this.StartSegment() != null && this.StartSegment().clex() != this.clex()) {
            this.aqwy(this.StartSegment().clex());
            this.SetStartBorder((TableRowLayout)null);
            this.SetEndBorder((TableRowLayout)null);
        }
    }

    /// <summary>
    /// Walks back from this page's marker through cbrb() until dnwv() is null, skipping sections
    /// without an explicit start value. A Continuous section under FromNewPageOnly stops the walk
    /// only when its cdpu node is the first content of its page. Any other section stops it when
    /// BoundsInfo.cbqv is false for it against the section reached through cbrb(). The section
    /// where the walk stops is returned.
    /// </summary>
    private BoundsInfo FindNumberingSection() {
        BoundsInfo section = this.GetMarker();
        for (; section.dnwv() != null; section = section.cbrb()) {
            if (!section.cbrc().HasLineNumberStart()) {
                continue;
            }

            if (section.cbrc().SectionStart() == ZenbeMex.SectionStart.Continuous && this.deju().djnl() == ZenbeMex.Layout.ContinuousSectionRestart.FromNewPageOnly) {
                StyledNode node = section.cdpu();
                if (node == node.AsPage().FirstSegment().ahvb()) {
                    break;
                }
            }
            else if (!BoundsInfo.cbqv(section.cbrb().cbrc(), section.cbrc())) {
                break;
            }
        }

        return section;
    }

    /// <summary>
    /// Requires aqwz(), its elbt(), and elbt().azic(this) returning true.
    /// </summary>
    private bool IsCachingPageNumber() {
        return this.aqwz() != null && this.aqwz().elbt() != null && this.aqwz().elbt().azic(this);
    }

    /// <summary>
    /// Recursive. A Line container adds its display elements directly, preparing each one's
    /// floating layout first. Any other container recurses into each child, and a Cell child whose
    /// ditq() holds is replaced by CellHelper.ebrr of it. A null container ends that branch.
    /// </summary>
    private static void CollectShapes(CellItem container, System.Collections.Generic.IList<LinkedShape> below, System.Collections.Generic.IList<LinkedShape> above) {
        if (container == null) {
            return;
        }

        if (container.Kind() == LayoutElementKinds.Line) {
            for (LayoutEntity2 child = container.eziq(); child != null; child = child.NextSibling()) {
                LayoutEntity entity = (LayoutEntity)child;
                if (!entity.IsDisplayElement()) {
                    continue;
                }

                PageNode.EnsureFloatingLayout(entity);
                LinkedShape item = entity;
                // A duqs() of zero or more puts the shape in the above list; negative values go
                // below.
                if (entity.GetSettings().duqs() >= 0) {
                    above.Add(item);
                }
                else {
                    below.Add(item);
                }
            }

            return;
        }

        for (LayoutEntity2 child = container.eziq(); child != null; child = child.NextSibling()) {
            CellItem inner = (CellItem)child;
            if (child.Kind() == LayoutElementKinds.Cell && ((CellNode)(object)child).ditq()) {
                inner = CellHelper.ebrr((CellNode)(object)child);
            }

            PageNode.CollectShapes(inner, below, above);
        }
    }

    /// <summary>
    /// Skipped when ezit() holds. When the first content is a row with doco(), walks from the
    /// table's first row through GetPreviousCell while each cell has HasVerticalMergeStart, adding
    /// the shapes under each cell's left border cell.
    /// </summary>
    private void CollectMergedCellShapes(System.Collections.Generic.IList<LinkedShape> below, System.Collections.Generic.IList<LinkedShape> above) {
        if (this.ezit()) {
            return;
        }

        ParagraphNode3 row = this.StartSegment().ahvb() as ParagraphNode3;
        if (row != null && row.doco()) {
            for (TableCell cell = row.cxis().GetParentTable().GetFirstRow(); cell != null && cell.HasVerticalMergeStart(); cell = cell.GetPreviousCell()) {
                PageNode.CollectShapes(cell.GetLeftBorderCell(), below, above);
            }
        }
    }

    /// <summary>
    /// bfhx runs only when bfhu() reports false.
    /// </summary>
    private static void EnsureFloatingLayout(LayoutEntity entity) {
        FloatingLayoutBase layout = FloatingLayoutBase.bfhe(entity);
        if (!layout.bfhu()) {
            layout.bfhx();
        }
    }
}
