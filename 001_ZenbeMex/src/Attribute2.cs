/// <summary>
/// A footnote-kind layout line that places itself inside its container, which is either a column or
/// a page. ComputeBounds uses the base bounds except in compat mode. In compat mode, exactly one
/// floating shape overlapping the page area becomes an obstacle, and the line is fitted above,
/// below or beside it. Top recomputes the position on every call from the footnote position
/// setting, the header bounds and the content bottom that GetContentBottom measures. The remaining
/// members choose separator story types, decide when a continuation separator shows, and relink the
/// layer chains of the footnotes into this line's First/Last range.
/// </summary>
internal sealed class Attribute2 : LayoutLine {
    public Attribute2() {
    }
    internal override void ComputeBounds() {
        PageNode page = GetContainer().AsPage();
        int pageHeight = page.EndPosition() - page.StartPosition();
        System.Drawing.Rectangle pageArea = new System.Drawing.Rectangle(page.LeftOffset, page.StartPosition(), page.ContentWidth(), pageHeight);
        if (!page.GetSettings().IsCompatMode()) {
            base.ComputeBounds();
            return;
        }
        // The obstacle stays Empty when no floater intersects. It is reset to Empty as soon as a
        // second floater intersects. So the special placement below runs only for exactly one
        // overlapping floater; zero or several fall back to base.ComputeBounds.
        System.Drawing.Rectangle obstacle = System.Drawing.Rectangle.Empty;
        foreach (FloatingLayoutBase floating in page.HorizontalRanges()) {
            if (floating.IsEnd()) {
                break;
            }
            System.Drawing.Rectangle bounds = floating.GetExtent(pageArea.X, pageArea.Width).ToRectangle();
            if (pageArea.IntersectsWith(bounds)) {
                if (obstacle.IsEmpty) {
                    obstacle = bounds;
                } else {
                    obstacle = System.Drawing.Rectangle.Empty;
                    break;
                }
            }
        }
        if (obstacle.IsEmpty) {
            base.ComputeBounds();
            return;
        }
        // The horizontal room left and right of the obstacle within the page content. The larger
        // of the two is kept as widestGap.
        int leftGap = obstacle.Left - page.LeftOffset;
        int rightGap = page.ContentRight() - obstacle.Right;
        int widestGap = System.Math.Max(leftGap, rightGap);
        int spaceAbove = obstacle.Y - page.StartPosition();
        int spaceBelow = page.EndPosition() - obstacle.Bottom;
        // The vertical extent of the obstacle, clipped to the page's start and end positions.
        double overlap = System.Math.Min(page.EndPosition(), obstacle.Bottom) - System.Math.Max(page.StartPosition(), obstacle.Top);
        int verticalSpace;
        // If the obstacle leaves no more than half the height above it, the space above is taken
        // only when it is at least 80% of the uncovered height. Example: pageHeight 1000, overlap
        // 200, spaceAbove 400. Since 400 <= 500, the threshold is 0.8*800 = 640, and 400 < 640, so
        // spaceBelow is chosen.
        if (spaceAbove <= pageHeight / 2d) {
            verticalSpace = spaceAbove >= 0.8 * (pageHeight - overlap) ? spaceAbove : spaceBelow;
        } else {
            verticalSpace = spaceAbove >= 0.75 * pageHeight - 0.6666666666666666 * overlap ? spaceAbove : spaceBelow;
        }
        // The widest side gap as a fraction of content width. Each branch below asks for more
        // vertical space as this ratio grows. Example: gapRatio 0.4 with the space above chosen
        // needs verticalSpace >= 1000*0.65 = 650 on a 1000-high page.
        double gapRatio = (double)widestGap / (double)page.ContentWidth();
        bool useVerticalSpace;
        // The check compares values, so when spaceAbove equals spaceBelow the thresholds for the
        // space above apply.
        if (verticalSpace == spaceAbove) {
            if (gapRatio <= 0.25) {
                useVerticalSpace = verticalSpace >= pageHeight * 2 * gapRatio;
            } else if (gapRatio <= 0.5) {
                useVerticalSpace = verticalSpace >= pageHeight * (gapRatio + 0.25);
            } else {
                useVerticalSpace = verticalSpace >= pageHeight * 0.5 * (gapRatio + 1d);
            }
        } else if (gapRatio <= 0.5) {
            useVerticalSpace = verticalSpace > pageHeight * gapRatio / 2d;
        } else if (gapRatio <= 0.75) {
            useVerticalSpace = verticalSpace > pageHeight * (gapRatio - 0.25);
        } else {
            useVerticalSpace = verticalSpace > pageHeight * (2d * gapRatio - 1d);
        }
        // The area is expressed relative to the container's top-left corner, so container Left and
        // Top are subtracted from the page coordinates.
        System.Drawing.Rectangle area;
        if (useVerticalSpace) {
            if (verticalSpace == spaceAbove) {
                area = new System.Drawing.Rectangle(0, 0, GetContainer().ContentWidth(), obstacle.Top - GetContainer().Top());
            } else {
                area = new System.Drawing.Rectangle(0, obstacle.Bottom - GetContainer().Top(), GetContainer().ContentWidth(), spaceBelow);
            }
        } else {
            // Beside the obstacle: the left gap wins ties. The span is clipped to the container's
            // left and right edges and runs down to the page end.
            int left = leftGap == widestGap ? page.LeftOffset : obstacle.Right;
            left = System.Math.Max(left, GetContainer().Left());
            int right = leftGap == widestGap ? obstacle.Left : pageArea.Right;
            right = System.Math.Min(right, GetContainer().Right());
            area = new System.Drawing.Rectangle(left - GetContainer().Left(), 0, right - left, page.EndPosition() - GetContainer().Top());
        }
        // For an area with no size, single-column layouts or an obstacle spanning the whole
        // content width use the base bounds. Otherwise the line gets a 1x1 box at the area's
        // origin.
        if (area.Width <= 0 || area.Height <= 0) {
            int columnCount = ((LayoutColumn)GetContainer()).GetMarker().PageSetup().ColumnCount();
            bool fullyCovered = obstacle.Left <= page.LeftOffset && !(page.ContentRight() > obstacle.Right);
            if (columnCount == 1 || fullyCovered) {
                base.ComputeBounds();
                return;
            }
            SetBounds(new System.Drawing.Rectangle(area.X, area.Y, 1, 1));
            return;
        }
        SetBounds(area);
    }
    /// <summary>
    /// True when the column has a non-empty header and either holds nothing itself or the header's
    /// first item is owned by a different column.
    /// </summary>
    internal static bool IsContinuation(LayoutColumn column) {
        if (column.Header() == null || column.Header().IsEmpty()) {
            return false;
        }
        if (column.IsEmpty()) {
            return true;
        }
        return !((object)CloneableBase.GetOwner(column.Header().First()).FindAncestor(LayoutElementKinds.Column) == (object)column);
    }
    internal bool HasTopOffset() {
        return Bounds().Y > 0;
    }
    internal override LayoutElementKinds Kind() {
        return LayoutElementKinds.Footnote;
    }
    /// <summary>
    /// Width always follows the container. base.SetWidthHint is called directly because this
    /// class's SetWidthHint override discards outside hints.
    /// </summary>
    internal override int Width() {
        base.SetWidthHint(GetContainer().Width());
        return base.Width();
    }
    internal override void SetWidthHint(int value) {
    }
    /// <summary>
    /// Top is recomputed on each call, and the SetTop override ignores outside values, so
    /// base.SetTop is used here.
    /// </summary>
    internal override int Top() {
        IPropertyHolder holder = (IPropertyHolder)GetContainer();
        // At the bottom of the page the line sits flush with the header's bottom. Outside compat
        // mode, when the free space is smaller than Height, it instead starts at the content
        // bottom. Example: contentBottom 700, header bottom 800, Height 150 gives top 700, or 650
        // in compat mode.
        if (GetFootnotePosition(holder) == ZenbeMex.Notes.FootnotePosition.BottomOfPage) {
            int contentBottom = GetContentBottom(holder, true);
            int bottom = holder.Header().Bounds().Bottom;
            int freeSpace = bottom - contentBottom;
            base.SetTop(!GetSettings().IsCompatMode() && freeSpace < Height() ? contentBottom : bottom - Height());
            return base.Top();
        }
        // Otherwise the line goes just below the text of the column, or of the page's last segment
        // group, but never above the header's Y.
        int textBottom = LayoutMetrics.GetBottom((LayoutNode)(holder as LayoutColumn ?? ((PageNode)holder).LastSegment().Group()), true);
        base.SetTop(System.Math.Max(holder.Header().Bounds().Y, textBottom));
        return base.Top();
    }
    internal override void SetTop(int value) {
    }
    /// <summary>
    /// A continuation goes to a column split off when this column ends the story, otherwise to the
    /// next column.
    /// </summary>
    internal override CellItem CloneInContainer() {
        LayoutColumn column = (LayoutColumn)GetContainer();
        column = column.EndsStory() ? (LayoutColumn)column.SplitColumns() : column.NextColumn();
        return Factory().CreateArea((IPropertyHolder)column, true);
    }
    protected override ZenbeMex.StoryType SeparatorStoryType() {
        return ZenbeMex.StoryType.FootnoteSeparator;
    }
    protected override ZenbeMex.StoryType ContinuationSeparatorStoryType() {
        return ZenbeMex.StoryType.FootnoteContinuationSeparator;
    }
    protected override ZenbeMex.StoryType ContinuationNoticeStoryType() {
        return ZenbeMex.StoryType.FootnoteContinuationNotice;
    }
    /// <summary>
    /// Never shown in compat mode, and only for a continuation. Outside the body it is always
    /// shown. Inside the body it is shown only when the column owning the header's first item
    /// shares this column's marker.
    /// </summary>
    protected override bool ShowContinuationSeparator() {
        if (GetSettings().IsCompatMode()) {
            return false;
        }
        LayoutColumn column = (LayoutColumn)GetContainer();
        if (!IsContinuation(column)) {
            return false;
        }
        if (!BodyHelper.IsInBody(GetContainer().GetNode())) {
            return true;
        }
        if ((object)((LayoutColumn)CloneableBase.GetOwner(column.Header().First()).FindAncestor(LayoutElementKinds.Column)).GetMarker() != (object)column.GetMarker()) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// For a column the value starts at TrailingSpace and is relative to the column top. For a page
    /// it is the last segment group's Top plus that group's value, with floaters included. In
    /// single-column layouts, the last line's extra height (TotalHeight minus TextHeight) is added
    /// in compat mode or when that line holds a footnote element.
    /// </summary>
    internal static int GetContentBottom(IPropertyHolder holder, bool ignoreFloating) {
        LayoutColumn column = holder as LayoutColumn;
        int bottom;
        if (column != null) {
            bottom = column.TrailingSpace();
            LayoutNode2 lastLine = GetLastLine(column) as LayoutNode2;
            if (lastLine != null && column.GetMarker().PageSetup().ColumnCount() <= 1) {
                bool hasFootnote = LayoutNode2.Contains(lastLine, typeof(FootnoteElement2));
                if (column.GetSettings().IsCompatMode() || hasFootnote) {
                    bottom += lastLine.Metrics().TotalHeight() - lastLine.Metrics().TextHeight;
                }
            }
            if (!ignoreFloating) {
                GridBuilder grid = column.Story().TrackerOrCreate(false);
                if (grid != null && holder.Header() != null && TablePaginator.IsSplittable(column)) {
                    // Adding the holder's top puts the bound in the same coordinates as floater
                    // box bottoms. Example: top 100, bottom 500 gives limit 600; a floater ending
                    // at 650 raises bottom to 550.
                    int limit = ((LayoutEntity2)holder).Top() + bottom;
                    int lowest = 0;
                    foreach (FloatingLayoutBase floating in grid.Floaters()) {
                        if ((object)floating.Anchor().FindAncestor(LayoutElementKinds.Column) == (object)column) {
                            // Only floaters anchored in this column count, and only those of this
                            // shape kind or wrapped ones.
                            if (floating.ShapeKind() == 21595 || floating.IsWrapped()) {
                                lowest = System.Math.Max(lowest, floating.GetBox().Bottom());
                            }
                        }
                    }
                    if (lowest > limit) {
                        bottom += lowest - limit;
                    }
                }
            }
        } else {
            LayoutColumn group = ((PageNode)holder).LastSegment().Group();
            bottom = group.Top() + GetContentBottom((IPropertyHolder)group, false);
        }
        return bottom;
    }
    /// <summary>
    /// In compat mode, for a non-continuous single-column marker, the setting comes from the page
    /// setup of the column owning the header's first item. Otherwise it comes from the holder's own
    /// marker.
    /// </summary>
    private ZenbeMex.Notes.FootnotePosition GetFootnotePosition(IPropertyHolder holder) {
        if (!holder.GetMarker().IsContinuous() && GetSettings().IsCompatMode() && holder.GetMarker().PageSetup().ColumnCount() == 1) {
            return ((LayoutColumn)CloneableBase.GetOwner(holder.Header().First()).FindAncestor(LayoutElementKinds.Column)).GetMarker().PageSetup().FootnotePosition();
        }
        return holder.GetMarker().PageSetup().FootnotePosition();
    }
    /// <summary>
    /// A trailing paragraph-end line without text is skipped in favour of the line before it, which
    /// may be null.
    /// </summary>
    private static LayoutEntity2 GetLastLine(LayoutColumn column) {
        LayoutEntity2 last = column.LastChild();
        if (last != null && last.Kind() == LayoutElementKinds.Line) {
            LayoutNode2 line = (LayoutNode2)last;
            if (line.IsParagraphEnd() && !line.HasText()) {
                return last.PreviousSibling();
            }
        }
        return last;
    }
    /// <summary>
    /// Joins the node ranges of consecutive footnotes, linking each one's last node to the next
    /// one's first node, unless they are already joined. When nothing changed, First and Last are
    /// left alone.
    /// </summary>
    internal void RelinkFootnotes(System.Collections.Generic.List<FootnoteElement2> footnotes) {
        if (footnotes.Count == 0) {
            return;
        }
        // The neighbours outside the current first and last layers are saved before SetLast and
        // SetFirst replace those layers, so the new ends can be spliced back to them.
        LayerNode after = FirstLayer().GetNext();
        LayerNode before = LastLayer().GetPrevious();
        bool relinked = false;
        for (int i = 0; i < footnotes.Count - 1; i++) {
            PrototypeItem current = (PrototypeItem)footnotes[i].Prototype();
            PrototypeItem next = (PrototypeItem)footnotes[i + 1].Prototype();
            if ((object)current.LastNode().GetPrevious() != (object)next.FirstNode()) {
                current.LastNode().SetPreviousLink((LayoutEntity2)next.FirstNode());
                next.FirstNode().SetNextLink((LayoutEntity2)current.LastNode());
                relinked = true;
            }
        }
        if (!relinked) {
            return;
        }
        SetLast((LayoutEntity2)((PrototypeItem)footnotes[footnotes.Count - 1].Prototype()).LastNode());
        Last().SetPreviousLink((LayoutEntity2)before);
        if (before != null) {
            before.SetNextLink(Last());
        }
        FootnoteElement2 firstFootnote = (FootnoteElement2)CloneableBase.GetOwner((LayoutEntity2)FirstLayer());
        LayerNode first = ((PrototypeItem)footnotes[0].Prototype()).FirstNode();
        // If the footnote owning the first layer lies in this container, First becomes the first
        // footnote's first node. Otherwise the walk goes back from the first layer to the last
        // layer owned inside this container, and the layer after it is linked to that node.
        if ((object)firstFootnote.FindAncestor(LayoutElementKinds.Column) == (object)GetContainer()) {
            SetFirst((LayoutEntity2)first);
            First().SetNextLink((LayoutEntity2)after);
            if (after != null) {
                after.SetPreviousLink(First());
            }
            return;
        }
        LayerNode layer = FirstLayer();
        while ((object)((PrototypeItem)layer.GetNode()).Owner().FindAncestor(LayoutElementKinds.Column) != (object)GetContainer()) {
            layer = layer.GetPrevious();
        }
        layer = layer.GetNext();
        layer.SetPreviousLink((LayoutEntity2)first);
        first.SetNextLink((LayoutEntity2)layer);
    }
}
